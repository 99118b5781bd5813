/*
 * Serializable set of four audio clips, one per note duration, keyed by a NoteEnum value.
 */
using UnityEngine;

using Assets.Scripts.Model.Enums;

namespace Assets.Scripts.Model.Structures
{
	[System.Serializable]
	public struct NoteSoundsStructure
	{
		public NoteEnum noteName;

		public AudioClip wholeNoteClip;
		public AudioClip halfNoteClip;
		public AudioClip quarterNoteClip;
		public AudioClip eighthNoteClip;
	}
}
