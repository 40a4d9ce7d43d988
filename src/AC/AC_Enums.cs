/*
 * Declares the enums of namespace AC as plain value lists. No member has an explicit value, so
 * members number 0, 1, 2 and onward in declaration order, and inserting or moving a member shifts
 * the numeric value of every member after it.
 */
namespace AC
{

	/// <summary>
	/// Seven members, from TurnOffMenu as 0 to SimulateInput as 6.
	/// </summary>
	public enum AC_ButtonClickType { TurnOffMenu, Crossfade, OffsetElementSlot, RunActionList, CustomScript, OffsetJournal, SimulateInput };

	public enum AC_SliderType { Speech, Music, SFX, CustomScript, FloatVariable };

	public enum AC_CycleType { Language, CustomScript, Variable };

	/// <summary>
	/// Eleven members; Character, the last, has value 10.
	/// </summary>
	public enum AC_TextType { Speech, Hotspot, DialogueOption, InventoryItem, CursorIcon, MenuElement, HotspotPrefix, JournalEntry, InventoryItemProperty, Variable, Character };

	public enum AC_InventoryBoxType { Default, HotspotBased, CustomScript, DisplaySelected, DisplayLastSelected, Container };

	public enum AC_SizeType { Automatic, Manual, AbsolutePixels };

	public enum AC_PositionType { Centred, Aligned, Manual, FollowCursor, AppearAtCursorAndFreeze, OnHotspot, AboveSpeakingCharacter, AbovePlayer };

	public enum AC_PositionType2 { Aligned, AbsolutePixels, RelativeToMenuSize };

	public enum AC_NavigationMethod { UnityNavigation, meshCollider, PolygonCollider, Custom };

	public enum AC_2DFrameFlipping { None, LeftMirrorsRight, RightMirrorsLeft };

	/// <summary>
	/// None is 0, so an AC_Direction field that is never assigned holds None.
	/// </summary>
	public enum AC_Direction { None, Up, Down, Left, Right };

	public enum AC_PathType { Loop, PingPong, ForwardOnly, IsRandom };

	public enum AC_TimerType { Conversation,  QuickTimeEventProgress, QuickTimeEventRemaining, LoadingProgress };

	public enum AC_LabelType { Normal, Hotspot, DialogueLine, DialogueSpeaker, GlobalVariable, ActiveSaveProfile, InventoryProperty };

	public enum AC_ShiftInventory { ShiftLeft, ShiftRight };

	public enum AC_InputType { AlphaNumeric, NumbericOnly };

	public enum AC_GraphicType { Normal, DialoguePortrait };

	public enum AC_InteractionMethod { ContextSensitive, ChooseInteractionThenHotspot, ChooseHotspotThenInteraction };

	public enum AC_SaveListType { Save, Load, Import };

	public enum AC_DisplayType { IconOnly, TextOnly, IconAndText };

	/// <summary>
	/// On is 0, so a field of this type that is never assigned reads as On, not Off.
	/// </summary>
	public enum AC_OnOff { On, Off };

}
