namespace Zalmetor.Interop.Utorrent
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;

    #region SizeConverter

    /// <summary>
    /// Contains the methods to convert file sizes to a readable string representation.
    /// </summary>
    public static class SizeConverter
    {
        #region Fields

        /// <summary>
        /// Table containing the size identifiers.
        /// </summary>
        private static string[] Sizes = new string[] { "B", "KB", "MB", "GB", "TB", "PB" };
        #endregion

        #region Public members

        /// <summary>
        /// Transforms the specified size in bytes into a readable string representation.
        /// </summary>
        /// <param name="size">The size.</param>
        /// <returns>Size of the torrent.</returns>
        public static string ConvertSize(long size)
        {
            // while the built-in ToString(<format>) methods usually round to 7 decimal places, this is useless for filesizes,
            // so we have to convert it by ourself
            double d = size;
            // Index into Sizes; the loop stops at PB, so larger values are shown as a count of PB.
            int i = 0;

            // Divides by 1024 until below 1024; for example 1536 becomes 1.5 KB and 1048576
            // becomes 1 MB.
            for (; d >= 1024 && i < Sizes.Length - 1; d /= 1024, i++) ;

            return string.Format(CultureInfo.InvariantCulture, "{0} {1}", Math.Round(d, 2), Sizes[i]);
        }
        #endregion
    }
    #endregion
}
