public static class singleData {
		//[course, 0] name, [course, 1] checkpoints, [course, 2] laps (courses 1-6)
		public static string[,] _courseData = new string[7, 3] {
				{ "", "0", "0" },
				{ "Grassland", "8", "3" },
				{ "Snow Mount", "8", "3" },
				{ "Canyon", "10", "3" },
				{ "Orbital Ring", "10", "2" },
				{ "Harbor", "12", "3" },
				{ "Neo-Cerebral Core", "12", "2" }
		};

		//[level-1, number-1, field] 0 name, 1 courses (a digit a race), 2 races, 3 laps (two digits a race)
		public static string[,,] _gpData = new string[3, 3, 4] {
				{ { "Novice Cup", "123", "3", "030303" }, { "Fragment Cup", "456", "3", "030302" }, { "Breaker Cup", "2461", "4", "03030303" } },
				{ { "Painter Cup", "135", "3", "030303" }, { "Sculptor Cup", "246", "3", "030303" }, { "Artist Cup", "6543", "4", "02030302" } },
				{ { "Wizard Cup", "3142", "4", "03030303" }, { "Genius Cup", "5612", "4", "03020303" }, { "Iris Cup", "123456", "6", "030303020302" } }
		};
}
