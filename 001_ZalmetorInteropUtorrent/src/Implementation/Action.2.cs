using System.ComponentModel;

namespace Zalmetor.Interop.Utorrent.Implementation
{
    /// <summary>
    /// The converter turns each member into the query text of its ActionCommand attribute, so a
    /// member without that attribute has no command.
    /// </summary>
    [TypeConverter(typeof(EnumFieldAttributeConverter<ActionCommandAttribute>))]
    internal enum Action
    {
        [ActionCommand("?list=1")]
        List,
        [ActionCommand("?action=add-url&s={0}")]
        AddUrl,
        [ActionCommand("?action=add-file")]
        AddFile,
        /// <summary>
        /// {0} follows the action name with no separator, so the substituted text must supply its
        /// own leading '&amp;'.
        /// </summary>
        [ActionCommand("?action=remove{0}")]
        Remove,
        [ActionCommand("?action=start{0}")]
        Start,
        [ActionCommand("?action=pause{0}")]
        Pause,
        [ActionCommand("?action=stop{0}")]
        Stop,
        [ActionCommand("?action=forcestart{0}")]
        ForceStart,
        [ActionCommand("?action=setprops{0}&s=label&v={1}")]
        SetLabel,
        /// <summary>
        /// Sends an empty v value in place of a label name.
        /// </summary>
        [ActionCommand("?action=setprops{0}&s=label&v=")]
        ClearLabel
    }
}
