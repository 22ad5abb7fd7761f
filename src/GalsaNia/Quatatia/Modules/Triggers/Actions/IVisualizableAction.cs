using UnityEngine;

namespace GalsaNia.Quatatia.Modules.Triggers.Actions
{
    /// <summary>
    /// An action that can show the user what it does, as an icon with a text.
    /// </summary>
    public interface IVisualizableAction : IAction
    {
        Sprite GetIcon();

        string GetText();
    }
}
