/*
 * Empty Unity component with no fields, state or behaviour of its own.
 */
namespace com.game.module.NpcDialog
{
    using UnityEngine;

    public class NpcFunctionItem : MonoBehaviour
    {
    }
}
