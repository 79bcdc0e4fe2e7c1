using UnityEngine.UI;

namespace com.bribevex.SDK.UI
{
    /// <summary>
    /// Text that may carry image quads (see StringUtils.UIEmojiTextToLinkImageText) and can be
    /// drawn greyed.
    /// </summary>
    public class LinkImageText : Text
    {
        public bool IsGrey { get; set; }
    }
}
