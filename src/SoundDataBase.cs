/// <summary>
/// Holds the sound effect ids as an enum, numbered from zero.
/// </summary>
public class SoundDataBase {
		public enum SoundSE {
				SE_DIALOG_SELECT = 0,
				SE_DESIGN_DONE = 1,
				SE_DIALOG_CANCEL = 2,
				SE_BUILDING_BUTTON_SELECT = 3
		}
}
