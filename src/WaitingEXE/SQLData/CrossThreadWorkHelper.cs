using System.Windows.Forms;

namespace WaitingEXE.SQLData
{
    /// <summary>
    /// Func receives the control typed as T. If the control's handle is not yet created,
    /// InvokeRequired is false and Func runs on the calling thread.
    /// </summary>
    public static class CrossThreadWorkHelper<T> where T : Control
    {
        // Windows의 기본 프로그램 실행 정책. 한 개의 Thread에서 모든 UI 작업을 할 수 있다.
        // 하지만, UI Blocking이나 Side Effects 등의 문제가 발생하곤 함..
        // 별도의 Task를 사용해서 작업을 수행하고, 다시 Thread로 전달하게 설계되어 있다.
        //
        // Task에서 BindingSource의 데이터가 Fill되어 있다고, UI Thread에서 작업을 할 수가
        // 없으므로, 대리자인 CrossThreadWorkHelperFunc 로 이 상황을 해결하였다. 
        //
        // 파라미터
        // T: 데이터를 바인딩하기 위해 사용되는 UI 컨트롤 (DataGridView, ListView, etc ...)
        // BindingSource: 데이터, Control에 바인딩 하기 위해 사용되는 정보들
        // Func: UI Thread에서 실행될 바인딩 작업
        public static void CrossThreadWorker(T Control, BindingSource BindingSource, CrossThreadWorkHelperFunc Func)
        {
            // Control.InvokeRequired는 true일 떄만 실행, false일 때는 중복 Invoke 하지 않는다.
            if (Control.InvokeRequired)
            {
                // 지정한 대리자를 실행
                Control.Invoke(new MethodInvoker(() =>
                {
                    // UI Thread에서 다시 호출
                    CrossThreadWorker(Control, BindingSource, Func);
                    // Control.Invoke is synchronous: the worker thread waits until Func finishes
                    // on the UI thread, and an exception thrown by Func surfaces in the caller.
                    return;
                }));
            }
            else
            {
                // UI Thread라면 작업을 수행한다.
                Func.Invoke(Control, BindingSource);
            }
        }

        // 델리게이트 선언
        public delegate void CrossThreadWorkHelperFunc(T Control, BindingSource bindingSource);
    }
}
