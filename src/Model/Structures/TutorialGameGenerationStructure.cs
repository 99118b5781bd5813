/*
 * Serializable tutorial setup pairing a GameObject with an ordered list of pill element sequences.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Assets.Scripts.Model.Structures
{
[System.Serializable]
    public struct TutorialGameGenerationStructure
    {
        public GameObject pillElement;
        public List<TutorialPillElementSequance> pillElementsSequences;
	}
}
