public class buildWeapon : buildMachine {
		public moveMouse _mouse;

		//the fire mouse follows the rebuilt weapon
		protected override void rebuilt () {
				if (_mouse != null) {
						_mouse.setFireMousePos();
				}
		}
}
