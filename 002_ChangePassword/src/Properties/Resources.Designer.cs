namespace ChangePassword.Properties
{
    /// <summary>
    /// Strongly typed access to Resources.resx: the three status images of ConnectionStatusCheckBox.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("ChangePassword.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap _checked
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("_checked"); }
        }

        internal static global::System.Drawing.Bitmap testing
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("testing"); }
        }

        internal static global::System.Drawing.Bitmap _unchecked
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("_unchecked"); }
        }
    }
}
