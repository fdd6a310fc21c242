using System;

namespace Pelledor
{
    public class RemoteUnitVersion
    {
        public string ProductName;

        public int Major { get; set; }
        public int Minor { get; set; }
        public int MiniMinor { get; set; }
        public int Build { get; set; }
        public string FileSystem { get; set; }

        public override string ToString()
        {
          return string.Format("{0} Version {1}.{2}.{3}.{4}", new object[] { this.ProductName, this.Major, this.Minor, this.MiniMinor, this.Build });
        }

        public RemoteUnitVersion()
        {
            // Starts empty rather than null so readers can use it without a null check.
            this.FileSystem = string.Empty;
        }
    }
}
