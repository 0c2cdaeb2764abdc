using com.u3d.bases.display.controler;
using UnityEngine;

namespace com.u3d.bases.display.character
{
    /// <summary>
    /// An NPC on the map: it stands on the ground and turns as its config row says (ActionControler).
    /// </summary>
    public class NpcDisplay : ActionDisplay
    {
        protected override string SortingLayer
        {
            get { return "Player"; }
        }

        protected override void AddScript(GameObject go)
        {
            if (go.GetComponent<ActionControler>() != null)
            {
                return;
            }
            ActionControler controller = go.AddComponent<ActionControler>();
            Controller = controller;
            controller.Me = this;
            BoxCollider = GoCloth.GetComponent<BoxCollider>();
            SetStandClothGoPosition();
        }
    }
}
