/*
 * Drives a pet each frame: it stays near its master, picks a target and casts skills, and reports
 * its position on synchronised maps. Start sets speed and sync flags from the map type. Update
 * then runs a chain of gates: master gone, story, sync role, charm, teleport distance and action
 * state. After that it picks a target and either casts through DoUseNormalSkillToTarget or
 * DoUseSkillToTarget, chases with GoToDest and GoLine, or falls back to DoIdleLogic. DoIdleLogic
 * wanders behind the master or paths there with A*. One Damage object is refilled before every
 * coverage check, and _waitTime spaces out movement orders.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.game;
using com.u3d.bases.display;
using com.u3d.bases.display.controler;
using com.u3d.bases.display.character;
using com.game.vo;
using com.game.module.map;
using com.game.module.fight.arpg;
using com.game.module.fight.skill;
using com.game.data;
using com.game.manager;
using com.game.module.effect;
using com.game.autoroad;
using com.game.module.fight.vo;
using com.game.utils;
using com.game.module.test;

namespace com.u3d.bases.controller
{
    public class PetAiController : AiControllerBase
    {
        /// <summary>
        /// Radius the pet keeps around its master when idle; beyond it DoIdleLogic walks back, and
        /// GetCanGoDest picks spots at 60 to 80 percent of it, that is 1.5 to 2.0 units.
        /// </summary>
        public const float MAX_DISTANCE = 2.5f;
		/// <summary>
		/// At or beyond this flat x/z distance from the master, Update teleports the pet back
		/// instead of walking.
		/// </summary>
		public const float FLY_MAX_DISTANCE = 8f;
        /// <summary>
        /// Minimum seconds between idle turns that copy the master's facing.
        /// </summary>
        public const float SMOOTH_ANGLE_TIME = 5.0f;
        private TrumpVo _meVo;
        private PlayerVo _masterVo;
        private bool _isMyPet = false;
        private Transform _master;
        /// <summary>
        /// Seconds _waitTime must reach before Update issues another movement order; every issued
        /// move resets _waitTime to zero.
        /// </summary>
        float WAIT_INTERVAL = 0.6f;
        float _waitTime = 0f;
        int _currentMapType;
        /// <summary>
        /// Set only for the player's own pet on synchronised non-arena maps; enables SendPosition.
        /// </summary>
        private bool needSendPosition = false;
        /// <summary>
        /// Set for other players' pets on synchronised non-arena maps, making Update return right
        /// after the story check.
        /// </summary>
        private bool notAi = false;
        /// <summary>
        /// Shared scratch Damage passed to DamageCheck; every caller overwrites skillVo, actionVo,
        /// transform and checkedTime before using it.
        /// </summary>
        Damage damage = new Damage();
        SkillController _skillController;
        /// <summary>
        /// Time of the last send and the last sent x/z, used by SendPosition to throttle and to
        /// skip unchanged positions.
        /// </summary>
        private float sendPositionTime = 0;
        float sendX = 0;
        float sendY = 0;
        public ActionDisplay _currentTarget = null;
        /// <summary>
        /// Cached shortest-cooldown skill and its slot, filled by DoUseNormalSkillToTarget; a
        /// cooldown of zero or less means the scan runs again.
        /// </summary>
        int NormalSkillCd = 0;
        int NormalSkillIndex = 0;

		/// <summary>
		/// Master position when the pet last acted on it; DoIdleLogic does nothing while the master
		/// stays exactly here.
		/// </summary>
		private Vector3 _lastMasterPosition;
        private float _lastSmoothAngleTime;
        void Start()
        {
			_meVo = MeController.GetMeVoByType<TrumpVo>();
			_masterVo = _meVo.MasterVo;
			_isMyPet = _masterVo is MeVo;
			BaseRoleVo = _meVo;
			_waitTime = 0f;

			_master = _masterVo.Controller.transform;
            _currentMapType = AppMap.Instance.mapParser.MapVo.type;

            // Arena maps use speed 3110, all others 3888.
            if (_currentMapType == (int)MapType.MAP_ARENA)
            {
                MeController.ChangeSpeed(3110);
            }
            else
            {
                MeController.ChangeSpeed(3888);
            }

            _skillController = MeController.SkillController;
            // Both flags are cleared first, so a pet that is not on a synchronised non-arena map
            // neither sends positions nor skips its AI.
            needSendPosition = notAi = false;

            if (AppMap.Instance.mapParser.NeedSyn && _currentMapType != (int)MapType.MAP_ARENA)
            {
                if (_isMyPet) needSendPosition = true;
                else notAi = true;
            }
        }

        /// <summary>
        /// Hides the base check. Other players' pets may always move; the player's own pet may move
        /// only in follow mode, and in any other mode it fights in place.
        /// </summary>
        private new bool CheckCanMove()
        {
            if (!_isMyPet) return true;
            if (Singleton<MapMode>.Instance.MyPetOperationMode == MapMode.PET_OPERATION_MODE_FOLLOW) return true;
            return false;
        }

        /// <summary>
        /// Teleports the pet to its master and resets its state. With sync the given x/y are used
        /// as they are. Otherwise the master's x/z is scaled by 1.6070609f into the space
        /// AutoRoad's A* uses, checkNode (argument 4) finds a node, and the node is scaled back by
        /// its reciprocal 0.62225395f. If no node is found the pet stays put, but the reset below
        /// still runs.
        /// </summary>
        public void ReturnToMaster(bool sync = false,float x = 0,float y = 0)
        {
            if (sync)
            {
                MeController.Me.Pos(x, y);
            }
            else
            {
				Vector2 _meInfo = new Vector2(_master.position.x * 1.6070609f, _master.position.z * 1.6070609f);
				Assets.Scripts.com.game.utils.Tile.Node _node = AutoRoad.intance.GetAstar().checkNode(_meInfo, 4);
				if (_node != null)
				{
					MeController.Me.Pos(_node.x * 0.62225395f, _node.y * 0.62225395f);
				}
            }
			
            // Recording the master's position and zeroing the timer stops DoIdleLogic from
            // ordering a walk right after the jump.
            _lastMasterPosition = _master.position;
			_waitTime = 0f;
            MeController.StopWalk(true);
            (MeController.Me as PetDisplay).ClearPetTarget();
            // The teleport effect is shown only for the player's own pet.
            if (_isMyPet)
                EffectMgr.Instance.CreateMainEffect("999", MeController.transform.position, true);
            EffectMgr.Instance.Clear(MeController.SkillController);
			MeController.trumpSkillController.AddAroundSkillEffect();
            // Sends the new position at once, bypassing the 0.2 second throttle.
            if (needSendPosition) 
            {
                SendPosition(true);
            }
        }

        /// <summary>
        /// Sends at most once every 0.2 seconds unless isMoment is set, and only when x or z
        /// differs from the last sent value. Coordinates go out as hundredths in a ushort, so x
        /// 12.345 becomes 1234.
        /// </summary>
        private void SendPosition(bool isMoment)
        {
            if (Time.time - sendPositionTime > 0.2 || isMoment)
            {
                sendPositionTime = Time.time;
                if (sendX != transform.position.x || sendY != transform.position.z)
                {
                    sendX = transform.position.x;
                    sendY = transform.position.z;
					Singleton<MapMode>.Instance.SendPetPosition((ushort)(sendX * 100f), (ushort)(sendY * 100f), isMoment);
                }
            }
           
        }

        void Update()
        {
            // The master's transform is gone, so the pet disposes itself, unless the master
            // display is the player's and it is changing body, in which case the pet waits.
            if (_master == null)
            {
                MeDisplay _meDisplay = _meVo.MasterDisplay as MeDisplay;
                if (_meDisplay != null && _meDisplay.ChangedBody) return;
                MeController.Me.Dispose();
                return;
            }

            if (MapMode.InStory)
            {
                return;
            }
            if(notAi)
            {
                return;
            }

            if (needSendPosition) 
            {
                SendPosition(false);
            }

            _waitTime += Time.deltaTime;

            // Only the local player's living pet speaks.
            if (_meVo.MasterVo == MeVo.instance && _meVo.CurHp > 0)
            {
                MeController.GetMeByType<PetDisplay>().SpeakWord();
            }

            // While charmed, the pet skips everything this frame, the teleport included.
            if (MeController.ACTControler.State == ACTState.STATE_CHARM)
            {
                return;
            }

            // Flat x/z distance; height is ignored.
            float v1 = (transform.position.x - _master.position.x);
            float v2 = (transform.position.z - _master.position.z);
            float distance = Mathf.Sqrt(v1 * v1 + v2 * v2);

            
            if (distance >= FLY_MAX_DISTANCE && CheckCanMove())
            {
                ReturnToMaster();
                return;
            }
            

            // Past this point only idle or moving pets decide anything; a pet that is attacking or
            // injured is left alone.
            if (MeController.ACTControler.State != ACTState.STATE_IDLE && MeController.ACTControler.State != ACTState.STATE_MOVE)
            {
                return;
            }

            // Own pet not in follow mode: it drops the chase target and casts at the nearest
            // living enemy only if a skill already covers it, never moving.
            if (!CheckCanMove())
            {
                _currentTarget = null;
                ActionDisplay _target = FindNearestEnemyInMapRange();
                if (_target != null)
                {
                    DoUseSkillToTarget(_target);
                }
                return;
            }

            // Target priority is the charm target (normal skill only), then the current target if
            // alive, then whoever attacked the master, whoever attacked the pet, and what the
            // master is attacking. A cast ends the frame; if nothing is cast, the chosen target
            // stays set for the chase below.
            PetDisplay myPet = MeController.Me as PetDisplay;
            if (_meVo.IsCharm())
            {
                _currentTarget = GetCharmTarget();
                if (_currentTarget != null && _currentTarget.Controller != null && DoUseNormalSkillToTarget(_currentTarget))
                {
                    return;
                }
            }
            else if (_currentTarget != null && _currentTarget.Controller != null && _currentTarget.GetMeVoByType<BaseRoleVo>().CurHp > 0)
            {
                if (DoUseSkillToTarget(_currentTarget))
                {
                    return;
                }
            }
            else if (myPet.attackMasterDisplay != null && myPet.attackMasterDisplay.Controller != null && myPet.attackMasterDisplay.GetMeVoByType<BaseRoleVo>().CurHp > 0)
            {
                _currentTarget = (MeController.Me as PetDisplay).attackMasterDisplay;
                if (DoUseSkillToTarget(_currentTarget))
                {
                    return;
                }
            }
            else if (myPet.attackPetDisplay != null && myPet.attackPetDisplay.Controller != null && myPet.attackPetDisplay.GetMeVoByType<BaseRoleVo>().CurHp > 0)
            {
                _currentTarget = (MeController.Me as PetDisplay).attackPetDisplay;
                if (DoUseSkillToTarget(_currentTarget))
                {
                    return;
                }
            }
            else if (myPet.masterAttackDisplay != null && myPet.masterAttackDisplay.Controller != null && myPet.masterAttackDisplay.GetMeVoByType<BaseRoleVo>().CurHp > 0)
            {
                _currentTarget = (MeController.Me as PetDisplay).masterAttackDisplay;
                if (DoUseSkillToTarget(_currentTarget))
                {
                    return;
                }
            }
            else
            {
                _currentTarget = null;
            }

            // Movement gates: zero speed, a no-move status, or less than 0.6 seconds since the
            // last order.
            if (MeController.MoveSpeed == 0 || MeController.GetMeVoByType<BaseRoleVo>().IsNoMove())
                return;

            if (_waitTime < WAIT_INTERVAL)
                return;

            // Stops any walk already in progress when the own pet is not in follow mode.
            if (!CheckCanMove())
            {
                if (MeController.IsWalking) MeController.StopWalk(true);
                return;
            }
            
            // GoToDest returns true when the pet is already in range or a move was ordered, and
            // either way the wait restarts. With no reachable target the pet falls back to
            // following the master.
            if (_currentTarget != null && _currentTarget.Controller != null && GoToDest(_currentTarget))
            {
                _waitTime = 0f;
                return;
            }
            
            DoIdleLogic();
        }

        /// <summary>
        /// Picks the slot with the shortest configured cooldown, skipping empty slots (id 0), and
        /// reuses that pick while NormalSkillCd stays above zero. For example, slots [0, 101 with
        /// cd 3000, 102 with cd 1500] give slot 2. It casts only when the cooldown is ready, the
        /// skill is open and DamageCheck says the target is covered, and it stops and faces the
        /// target first.
        /// </summary>
        private bool DoUseNormalSkillToTarget(ActionDisplay target)
        {
            if (NormalSkillCd <= 0)
            {
                for (int i = 0; i < _skillController.LearnedSkillList.Count; ++i)
                {
                    if (_skillController.LearnedSkillList[i] == 0)
                    {
                        continue;
                    }
                    //技能CD
                    SysSkillBaseVo skillVo = BaseDataMgr.instance.GetSysSkillBaseVo(_skillController.LearnedSkillList[i]);

                    if (NormalSkillCd <= 0 || skillVo.cd < NormalSkillCd)
                    {
                        NormalSkillCd = skillVo.cd;
                        NormalSkillIndex = i;
                    }
                }
            }
            if (_skillController.IsSkillCdReady(NormalSkillIndex) && CheckSkillOpen(_skillController.LearnedSkillList[NormalSkillIndex]))
            {
                damage.skillVo = BaseDataMgr.instance.GetSysSkillBaseVo(_skillController.LearnedSkillList[NormalSkillIndex]);
                damage.actionVo = BaseDataMgr.instance.GetSysSkillActionVo(damage.skillVo.skill_group);
                damage.transform = MeController.transform;
                damage.checkedTime = 0;
                //如果技能可用并且在技能攻击范围内，则使用技能
                if (DamageCheck.Instance.IsSkillCovered(damage, MeController.transform, target))
                {
                    MeController.StopWalk();
                    MeController.transform.LookAt(target.Controller.transform.position);

                    _skillController.RequestUseSkill(NormalSkillIndex);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Scans from the second-to-last slot down to slot 0, so higher slots win and the last slot
        /// is never used here; with 5 slots the order is 3, 2, 1, 0. Casts the first ready, open
        /// skill that covers the target, without turning the pet.
        /// </summary>
        private bool DoUseSkillToTarget(ActionDisplay target)
        {
			for (int i = _skillController.LearnedSkillList.Count - 2; i >= 0 ; --i)
            {
                if (_skillController.LearnedSkillList[i] == 0)
                {
                    continue;
                }
                if (_skillController.IsSkillCdReady(i) && CheckSkillOpen(_skillController.LearnedSkillList[i]))
                {
                    damage.skillVo = BaseDataMgr.instance.GetSysSkillBaseVo(_skillController.LearnedSkillList[i]);
                    damage.actionVo = BaseDataMgr.instance.GetSysSkillActionVo(damage.skillVo.skill_group);
                    damage.transform = MeController.transform;
                    damage.checkedTime = 0;
                    //如果技能可用并且在技能攻击范围内，则使用技能
                    if (DamageCheck.Instance.IsSkillCovered(damage, MeController.transform, target))
                    {
                        MeController.StopWalk();
                        _skillController.RequestUseSkill(i);
                        return true;
                    }
                }
            }
			return false;
        }

		/// <summary>
		/// Returns the closest enemy by squared distance that has a controller and HP not equal to
		/// zero. The starting value 1000000 means enemies 1000 or more units away are never picked.
		/// Returns null when none qualify.
		/// </summary>
		private ActionDisplay FindNearestEnemyInMapRange()
		{
			ActionDisplay _nearestEnemy = null;
			float _nearestDis = 1000000f;
			IList<ActionDisplay> _targets = MeController.SkillController.GetEnemyDisplay(null, false);
			foreach(ActionDisplay _target in _targets)
			{
				if(_target.Controller == null)
					continue;
				if(_target.GetMeVoByType<BaseRoleVo>().CurHp == 0) // 已死亡
					continue;
				
				float _dis = (_target.Controller.transform.position - transform.position).sqrMagnitude;
				if(_dis < _nearestDis)
				{
					_nearestEnemy = _target;
					_nearestDis = _dis;
				}
			}
			return _nearestEnemy;
		}
        
        /// <summary>
        /// Finds the id in the pet's normal skill list and returns its isOpen flag; an id that is
        /// not listed counts as open.
        /// </summary>
        private bool CheckSkillOpen(uint skillId)
        {
            List<TrumpNormalSkillVo> sList = MeController.Me.GetMeVoByType<TrumpVo>().normalSkillList;
            for (int i = 0; i < sList.Count; i++)
            {
                if (sList[i].id == skillId)
                {
                    return sList[i].isOpen;
                }
            }
            return true;
        }

        private void DoIdleLogic()
        {
			// The pet acts only after the master has left the recorded position.
			if(_lastMasterPosition == _master.position)
				return;

			float v1 = (transform.position.x - _master.position.x);
			float v2 = (transform.position.z - _master.position.z);
			float distance = Mathf.Sqrt(v1 * v1 + v2 * v2);

			// Within MAX_DISTANCE the pet does not move. At most every 5 seconds, when pet and
			// master are both idle, it turns to the master's yaw. The recorded position changes
			// only when that turn happens, so later frames keep checking until it does.
			if (distance < MAX_DISTANCE)
			{
				if (Time.time - _lastSmoothAngleTime > SMOOTH_ANGLE_TIME 
                    && MeController.ACTControler.State == ACTState.STATE_IDLE
                    && _masterVo.Controller != null 
                    && _masterVo.Controller.ACTControler.State == ACTState.STATE_IDLE)
				{
					MeController.SmoothAngleChangeByAngle((int)_master.rotation.eulerAngles.y);
					_lastSmoothAngleTime = Time.time;
					_lastMasterPosition = _master.position;
					_waitTime = 0f;

				}

				return;
			}
			
			// Too far away: the pet first tries a random reachable spot behind the master;
			// Vector3.zero means all 20 tries failed.
			Vector3 destPos = GetCanGoDest();
			if(destPos != Vector3.zero)
			{
				_lastMasterPosition = _master.position;
				MeController.MoveTo(destPos.x, destPos.z,null, false);
				_waitTime = 0f;
				return;
			}
			else
			{
				// Fallback: an A* path from pet to master in the scaled space (argument 2). Each
				// node is shifted by half a unit, scaled back by 0.62225395f, and stored as
				// hundredths in ushorts; node (10, 4) gives (653, 280). With no path nothing
				// changes, so a later frame tries again.
				Vector2 _meInfo = new Vector2(transform.position.x * 1.6070609f, transform.position.z * 1.6070609f);
				Vector2 _targetInfo = new Vector2(_master.position.x * 1.6070609f, _master.position.z * 1.6070609f);
				
				List<Vector2> _path = AutoRoad.intance.GetAstar().FindPath(_meInfo, _targetInfo, 2);
				if (_path != null && _path.Count > 0)
				{
					List<PCustomDataType.PPath> _realPath = new List<PCustomDataType.PPath>();
					for (int i = 0; i < _path.Count; i++)
					{
						PCustomDataType.PPath _pPath = new PCustomDataType.PPath();
						_pPath.x = (ushort)((_path[i].x + 0.5f) * 100f * 0.62225395f);
						_pPath.y = (ushort)((_path[i].y + 0.5f) * 100f * 0.62225395f);
						_realPath.Add(_pPath);
					}

					MeController.SetMovePath(_realPath,null);
					_lastMasterPosition = _master.position;
					_waitTime = 0f;

				}
			}
        }

        /// <summary>
        /// Takes the smallest mon_spacing (divided by 1000) over every slot except the last,
        /// multiplied by the pet's x scale; 1500 with scale 2 gives 3.0 units. It tries to close to
        /// that range, and failing that it walks straight at the target.
        /// </summary>
        bool GoToDest(ActionDisplay target)
        {
            float lMonSpacing = float.MaxValue; 
            for (int i = 0; i < _skillController.LearnedSkillList.Count - 1; ++i)
            {
                if (_skillController.LearnedSkillList[i] == 0)
                {
                    continue;
                }
                damage.skillVo = BaseDataMgr.instance.GetSysSkillBaseVo(_skillController.LearnedSkillList[i]);
                damage.actionVo = BaseDataMgr.instance.GetSysSkillActionVo(damage.skillVo.skill_group);
                damage.transform = MeController.transform;
                damage.checkedTime = 0;


                float monSpacing = damage.skillVo.mon_spacing*0.001f;

                if (lMonSpacing > monSpacing)
                {
                    lMonSpacing  = monSpacing;
                }
            }
            lMonSpacing *= transform.localScale.x;
            if(lMonSpacing != float.MaxValue && GoLine(target, lMonSpacing))
            {
                return true;
            }
            if (GoLine(target, 0))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true without moving when the target is already within distance. With distance 0
        /// it walks straight to the target if the line is walkable. Otherwise it tries up to 10
        /// random points around the target at 20 to 80 percent of distance and walks to the first
        /// reachable one. Other players' pets skip walkability checks. False means no order was
        /// issued.
        /// </summary>
        private bool GoLine(ActionDisplay target, float distance)
        {
            //已经在技能攻击距离内
            float v1 = (target.Controller.transform.position.x - transform.position.x);
            float v2 = (target.Controller.transform.position.z - transform.position.z);
            float rDistance = Mathf.Sqrt(v1 * v1 + v2 * v2);
            if (rDistance <= distance)
            {
                return true;
            }

            if (distance == 0)
            {
                if (AutoRoad.intance.GetAstar().checkCanGo(transform.position.x, transform.position.z, target.Controller.transform.position.x, target.Controller.transform.position.z)
                        || !_isMyPet)
                {
                    MeController.MoveTo(target.Controller.transform.position.x, target.Controller.transform.position.z,null, false);
                    return true;
                }
                return false;
            }
            //靠近目标点
            int nCount = 10;
            while (nCount > 0)
            {
                --nCount;
                var dte = new Vector3(UnityEngine.Random.Range(-1f, 1f), 0, UnityEngine.Random.Range(-1f, 1f));
                float times = UnityEngine.Random.Range(0.2f, 0.8f);
                dte = dte.normalized;
                dte = target.Controller.transform.position + dte * (times * distance);

                if (AutoRoad.intance.GetAstar().checkCanGo(transform.position.x, transform.position.z, dte.x, dte.z)
                    || !_isMyPet)
                {
                    MeController.MoveTo(dte.x, dte.z,null, false);
                    return true;
                }
            }
            return false;
        }

		/// <summary>
		/// Rotates the master's backward vector toward its right by up to 90 degrees either way, so
		/// samples cover the half circle behind the master at 1.5 to 2.0 units. The first of up to
		/// 20 samples reachable in a straight line is returned.
		/// </summary>
		private Vector3 GetCanGoDest()
		{
			Vector3 sour = transform.position;
			int nCount = 20;
			while(nCount>0)
			{
				float times = UnityEngine.Random.Range(0.6f, 0.8f);
				--nCount;
				float ratio = UnityEngine.Random.Range(-1f, 1f);
				Vector3 dir = Vector3.RotateTowards(-_master.forward, _master.right, ratio * Mathf.PI / 2f, 1f);
				dir = dir.normalized;
				Vector3 dest = _master.position + dir * MAX_DISTANCE * times;
				
				if (AutoRoad.intance.GetAstar().checkCanGo(sour.x, sour.z, dest.x, dest.z)
					|| !_isMyPet)
				{
					return dest;
				}
			}

			return Vector3.zero;
		}
    }
}
