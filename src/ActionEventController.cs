using com.u3d.bases.controller;
using com.u3d.bases.display.controler;
using UnityEngine;

/// <summary>
/// Sits on a role's model beside ActionMgr and carries the animation events to the role's
/// controllers.
/// </summary>
public class ActionEventController : MonoBehaviour
{
    public BaseControler MeControler;
    public SkillController SkillController;
}
