namespace VideoEntryPhoneConfigurator.Properties
{
    /// <summary>
    /// The images of Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("VideoEntryPhoneConfigurator.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap Find
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Find"))); }
        }

        internal static global::System.Drawing.Bitmap logo2
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("logo2"))); }
        }
    }
}
