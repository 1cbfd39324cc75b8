/*
 * Style names for tutorial steps. The groups are clicks and drag, content display, waiting,
 * uploading, opening and closing windows, running an action, Custom, Story and SetData. Each value
 * equals its constant name, and string comparison is case-sensitive.
 */
using ETModel;

namespace ETHotfix
{
    public class TutorialStyle
    {
        public const string AssignClick = "AssignClick";
        public const string AssignAreaClick = "AssignAreaClick";
        public const string Drag = "Drag";
        public const string ShowContent = "ShowContent";
        public const string ShowContentAndArea = "ShowContentAndArea";
        public const string WaitForSeconds = "WaitForSeconds";
        public const string Upload = "Upload";
        public const string OpenWindow = "OpenWindow";
        public const string CloseWindow = "CloseWindow";
        public const string WaitWindowOpen = "WaitWindowOpen";
        public const string WaitWindowClose = "WaitWindowClose";
        public const string ExecuteAction = "ExecuteAction";

        public const string Custom = "Custom";

        public const string Story = "Story";
        public const string SetData = "SetData";
    }
}
