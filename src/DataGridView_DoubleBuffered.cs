/// <summary>
/// Extension that sets a DataGridView's non-public DoubleBuffered property through reflection on
/// its runtime type, with no remote-session check.
/// </summary>
public static class DataGridView_DoubleBuffered {
    public static void DoubleBuffered(this System.Windows.Forms.DataGridView dgv, bool setting) {
        dgv.GetType().GetProperty("DoubleBuffered", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(dgv, setting, null);
    }
}
