namespace Taskbar_Opacity.My
{
    internal static class MyProject
    {
        /// <summary>
        /// Visual Basic's default form instances: one instance, made anew when there is none or it
        /// was disposed.
        /// </summary>
        internal static class Forms
        {
            private static frmInfoSu _frmInfoSu;

            public static frmInfoSu frmInfoSu
            {
                get
                {
                    if (_frmInfoSu == null || _frmInfoSu.IsDisposed)
                        _frmInfoSu = new frmInfoSu();
                    return _frmInfoSu;
                }
            }
        }
    }
}
