namespace Zalmetor.Interop.Utorrent.Implementation
{
    using System.ComponentModel;

    #region enum Action

    /// <summary>
    /// Lets TypeDescriptor map each Action value to its ActionCommandAttribute for building request
    /// strings. The converter turns each member into the query text of its ActionCommand attribute,
    /// so a member without that attribute has no command.
    /// </summary>
    [TypeConverter(typeof (EnumFieldAttributeConverter<ActionCommandAttribute>))]
    internal enum Action
    {
        [ActionCommand("?list=1")] List = 0,
        [ActionCommand("?action=add-url&s={0}")] AddUrl = 1,
        /// <summary>
        /// {0} follows the action name with no separator, so the substituted text must supply its
        /// own leading '&amp;'.
        /// </summary>
        [ActionCommand("?action=remove{0}")] Remove = 3,
        [ActionCommand("?action=start{0}")] Start = 4,
        [ActionCommand("?action=pause{0}")] Pause = 5,
        [ActionCommand("?action=stop{0}")] Stop = 6,
        [ActionCommand("?action=forcestart{0}")] ForceStart = 7,
        [ActionCommand("?action=setprops{0}&s=label&v={1}")] SetLabel = 8,
        /// <summary>
        /// Sends an empty v value in place of a label name.
        /// </summary>
        [ActionCommand("?action=setprops{0}&s=label&v=")] ClearLabel = 9,
        /// <summary>
        /// Sent as a multipart POST through the upload path rather than as a plain request.
        /// </summary>
        [ActionCommand("?action=add-file")] AddFile = 255
    }
    #endregion
}
