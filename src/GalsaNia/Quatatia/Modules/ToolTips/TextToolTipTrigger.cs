using GalsaNia.Quatatia.Services;
using UnityEngine;

namespace GalsaNia.Quatatia.Modules.ToolTips
{
    /// <summary>
    /// Shows a tooltip over its object: the text of TextLocaKey, or without a key the text of
    /// the ITextToolTipProvider on this object or a parent.
    /// </summary>
    public class TextToolTipTrigger : MonoBehaviour
    {
        public string TextLocaKey;

        public string Text
        {
            get
            {
                if (!string.IsNullOrEmpty(TextLocaKey))
                {
                    return Loca.Get(TextLocaKey);
                }

                for (Transform level = transform; level != null; level = level.parent)
                {
                    var provider = level.GetComponent<ITextToolTipProvider>();
                    if (provider != null)
                    {
                        return provider.ToolTipText;
                    }
                }

                return null;
            }
        }
    }
}
