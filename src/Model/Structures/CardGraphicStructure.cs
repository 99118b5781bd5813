/*
 * Serializable data pairing a suit's sprite with lists of card sprites.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Assets.Scripts.Model.Structures
{
	[System.Serializable]
	public struct CardGraphicStructure
	{
		public Sprite suitSprite;
		public List<CardSpritesStructure> cards;
	}
}
