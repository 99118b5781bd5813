/*
 * Serializable list of card sprites, used as each entry of CardGraphicStructure.cards.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Assets.Scripts.Model.Structures
{
	[System.Serializable]
	public struct CardSpritesStructure
	{
		public List<Sprite> cardsSprites;
	}
}
