namespace SydaTia.Game
{
    public enum UIID { WinPanel, FailedPanel, OutOfStepsPanel }

    public enum EventID { OnUpdateSteps }

    public enum ItemState { Open, Closed, Sleep }

    /// <summary>
    /// An item group's type; it is also the name of the prefab its piece is loaded from.
    /// </summary>
    public enum ItemType { none, Door, DoorKey, Lazer, LazerKey, Target }

    public enum MyGuideType { simpleGameTutorial }

    public static class AdDefine
    {
        public const string AD_PLACEMENT_MAIN_INTER = "main_inter";
    }
}
