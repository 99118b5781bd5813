/*
 * Serializable list of strings holding the parts of a tutorial text.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Model.Structures
{
	[System.Serializable]
	public struct TutorialTextStructure
	{
		public List<string> tutorialTextParts;
	}
}
