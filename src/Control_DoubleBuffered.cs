/// <summary>
/// Extension that sets any control's non-public DoubleBuffered property through reflection, but
/// does nothing inside a Terminal Server (remote desktop) session.
/// </summary>
public static class Control_DoubleBuffered {
    public static void SetDoubleBuffered(this System.Windows.Forms.Control c, bool setting) {
        if (System.Windows.Forms.SystemInformation.TerminalServerSession) {
            return;
        }
        typeof(System.Windows.Forms.Control).GetProperty("DoubleBuffered", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(c, setting, null);
    }
}
