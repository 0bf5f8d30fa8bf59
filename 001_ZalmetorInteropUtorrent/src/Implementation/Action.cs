namespace Zalmetor.Interop.Utorrent.Implementation
{
    using System.ComponentModel;

    #region enum Action

    /// <summary>
    /// Lets TypeDescriptor map each Action value to its ActionCommandAttribute for building request
    /// strings.
    /// </summary>
    [TypeConverter(typeof (EnumFieldAttributeConverter<ActionCommandAttribute>))]
    internal enum Action
    {
        [ActionCommand("?action=list")] List = 0,
        [ActionCommand("?action=add-url&s={0}")] AddUrl = 1,
        [ActionCommand("?action=remove{0}")] Remove = 3,
        [ActionCommand("?action=start{0}")] Start = 4,
        [ActionCommand("?action=pause{0}")] Pause = 5,
        [ActionCommand("?action=stop{0}")] Stop = 6,
        [ActionCommand("?action=forcestart{0}")] ForceStart = 7,
        [ActionCommand("?action=setprops{0}&s=label&v={1}")] SetLabel = 8,
        [ActionCommand("?action=setprops{0}&s=label&v=")] ClearLabel = 9,
        /// <summary>
        /// No command attribute, so GetActionString yields empty for it; it is only used to select
        /// the upload path.
        /// </summary>
        AddFile = 255
    }
    #endregion
}
