// Stand-in for the Home Server Console's common images: a blank placeholder of the size named.
using System.Drawing;

namespace Microsoft.HomeServer.Common.Client
{
    public static class CommonImages
    {
        public static readonly Image WarningImage32x32 = new Bitmap(32, 32);
    }
}
