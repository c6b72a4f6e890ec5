/*
 * Runs a callback on the thread that owns a control. Called from another thread, it re-enters
 * itself through Invoke, which blocks until the owning thread has run the callback.
 */
using System;
using System.Windows.Forms;

namespace WaitingSystem.SQLData
{
    public static class CrossThreadWorkHelper<T> where T : Control
    {
        public delegate void CrossThreadWorkHelperFunc(T Control, BindingSource bindingSource);
        public static void CrossThreadWorker(T Control, BindingSource BindingSource, CrossThreadWorkHelperFunc Func)
        {
            // 컨트롤에 접근중인 스레드가 생성된 스레드와 같지 않다면 리엔트런트(invoke) 호출
            if (Control.InvokeRequired == true)
            {
                Control.Invoke((MethodInvoker)delegate () { CrossThreadWorker(Control, BindingSource, Func); });
            }
            else
            {
                Func(Control, BindingSource);
            }
        }
    }
}
