/*
 * Holds a serialized list of animation clips on a component.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Assets.Scripts.com.game.utils
{
    public class AnimationReference : MonoBehaviour
    {
		public List<AnimationClip> AnimationClips;
    }
}
