/*
 * Drives walking and turning for characters that have an action-state controller. MoveTo, the path
 * points from SetMovePath, and joystick angles through MoveByAngle and checkMove all set a 2D
 * Target (world x and z) and switch to WALK. Each Move tick advances any pending smooth turn and
 * steps toward Target. On arrival, the next queued path point is taken, or StopWalk ends the walk.
 * StopWalk fires the end callback once and, for the local player on synced maps, sends the final
 * position in hundredths of a unit. Render refreshes the model's transparency when the position
 * changes and turns NPCs toward their configured facing.
 */
using com.game;
using com.game.data;
using com.game.manager;
using com.game.module.effect;
using com.game.module.main;
using com.game.module.map;
using com.game.module.test;
using com.game.vo;
using com.u3d.bases.display.character;
using com.u3d.bases.display.vo;
using Com.Game.Module.Copy;
using PCustomDataType;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.u3d.bases.display.controler
{
    public class ActionControler : BaseControler
    {
        /// <summary>
        /// x holds the target's world x and y holds its world z.
        /// </summary>
        protected Vector2 Target;
        private MoveEndCallback _moveEndCallback;
        private bool _isWalking;
        private Vector3 cVector3;
        private bool IsSmoothAngle;
        private float _moveAngle;
        private float _currentMovedAngle;
        private float _nowAngle;
        private float _destAngle;
        private static readonly float SmoothSpeed = 12f; // 180/12=15帧
        private float _moveSpeedRadio = 1f;   //移动速度～倍数
        /// <summary>
        /// Signed degrees per tick. Its sign gives the turn direction chosen in the smooth-turn
        /// setup methods.
        /// </summary>
        private float _currentSmoothSpeed = SmoothSpeed;
        private float nowx;
        private float nowz;

        public ActionControler()
        {
            Target = new Vector3();
            // MoveSpeed is in thousandths of a unit per second. At a ratio of 1, 3888 walks 3.888
            // units per second, scaled further by the facing factor in Forward.
            MoveSpeed = 3888;
        }

        public MoveEndCallback EndCallback
        {
            get
            {
                return _moveEndCallback;
            }
            set
            {
                _moveEndCallback = value;
            }
        }

        public int MoveSpeed
        {
            get;
            set;
        }

        public float MoveSpeedRadio
        {
            get { return _moveSpeedRadio; }
            set { _moveSpeedRadio = value; }
        }

        public bool IsWalking
        {
            get { return _isWalking; }
            set
            {
                _isWalking = value;
            }
        }

        /// <summary>
        /// 移动逻辑
        /// </summary>
        protected override void Move()
        {
            // Each tick adds the signed speed to the angle turned so far. Once that reaches
            // _moveAngle in the same direction, the rotation snaps to _destAngle. For example, a
            // 90° turn at 12 per tick reaches 96 on the eighth tick and snaps to 90.
            if (IsSmoothAngle)
            {
                _currentMovedAngle += _currentSmoothSpeed;
                transform.rotation = Quaternion.AngleAxis((_nowAngle + _currentMovedAngle), Vector3.up);

                // 比较是否大于旋转量
                if ((_currentMovedAngle < 0 && _currentMovedAngle <= _moveAngle) ||
                    (_currentMovedAngle > 0 && _currentMovedAngle >= _moveAngle))
                {
                    IsSmoothAngle = false;
                    transform.rotation = Quaternion.AngleAxis(_destAngle, Vector3.up);
                }
            }

            if (IsWalking && ACTControler != null)
            {
                MoveForward();
            }
        }

        protected virtual void MoveForward()
        {
            Forward();
            // Arrival means being within 0.01 on both x and z. The next queued path point is then
            // taken. If none is left, StopWalk ends the walk.
            if (Math.Abs(transform.position.x - Target.x) < 0.01f && Math.Abs(transform.position.z - Target.y) < 0.01f)
            {
                if (!MoveFromPath(this))
                {
                    StopWalk();
                }
            }
        }

        /// <summary>
        /// Walking is allowed in WALK. Floating never allows it. In ATTACK only job 1 may move.
        /// Every other state stops the step.
        /// </summary>
        private bool isMoveOn()
        {
            if (ACTControler.State == ActionState.WALK)
            {
                return true;
            }

            MonsterVo mvo = Me.GetMeVoByType<MonsterVo>();
            if (MoveController != null && MoveController.IsFloating)
            {
                return false;
            }

            if (ACTControler.State != ActionState.ATTACK) //当前在攻击中
                return false;

            PlayerVo info = Me.GetMeVoByType<PlayerVo>();
            if (info != null && info.job == 1)  //战士可以取消技能移动
                return true;
            return false;
        }

        protected void Forward()
        {
            if (!isMoveOn())                  //战士可以移动
            {
                IsWalking = false;
                return;
            }

            Vector2 pos = new Vector2(transform.position.x, transform.position.z);
            // The angle is measured between the facing and the vector from Target back to the
            // position. Speed is ratio × MoveSpeed / 1000 × |cos angle|. Facing straight at Target
            // gives 180°, so full speed. At 60° with MoveSpeed 3888 the speed is 1.944 units per
            // second. If the cosine is exactly zero, 45° is used instead.
            float angle = Vector3.Angle(transform.forward, new Vector3(pos.x - Target.x, 0, pos.y - Target.y));
            if (Math.Cos(angle * Math.PI / 180) == 0)
            {
                angle = 45;
            }
            float diatnce = (float)Math.Abs(MoveSpeedRadio * MoveSpeed / 1000f * Math.Cos(angle * Math.PI / 180));
            Vector2 newPos = Vector2.MoveTowards(pos, Target, Time.deltaTime * diatnce);
            // Height is set to 0 on every step.
            Vector3 newPos3 = new Vector3(newPos.x, 0f, newPos.y);
            transform.position = newPos3;
        }

        public override void MoveTo(float x, float y, MoveEndCallback callback = null, bool isLookAt = false)
        {
            // A speed of zero ignores the request entirely, so neither Target nor the callback
            // changes.
            if (MoveSpeed == 0)
            {
                return;
            }
            Target.x = x;
            Target.y = y;

            if (isLookAt || Me.GetVo().Id != MeVo.instance.Id)//如果是别的玩家，则强制播放转向
            {
                cVector3.x = x;
                cVector3.z = y;
                cVector3.y = transform.position.y;
                SmoothAngleChange(cVector3);
            }

            EndCallback = callback;
            if (ACTControler != null)
            {
                ACTControler.SetState(ActionState.WALK);
            }
            IsWalking = true;
        }

        /// <summary>
        /// Normalises the current yaw to [-180, 180]. Within one step it snaps straight to the
        /// angle. Otherwise it turns the shorter way at half speed (6° per tick). For example, from
        /// 170 to -170 the raw difference of -340 becomes +20.
        /// </summary>
        public void SmoothAngleChangeByAngle(int angle)
        {
            float rotY = transform.rotation.eulerAngles.y;
            while (rotY > 180)
                rotY -= 360;
            while (rotY < -180)
                rotY += 360;

            float dest = angle;
            if (Math.Abs(dest - rotY) < _currentSmoothSpeed)
            {
                transform.rotation = Quaternion.AngleAxis(dest, Vector3.up);
                IsSmoothAngle = false;
            }
            else
            {
                _destAngle = dest;
                _nowAngle = rotY;
                IsSmoothAngle = true;

                _currentMovedAngle = 0f;
                _moveAngle = dest - rotY;
                if (_moveAngle < -180)
                {
                    _moveAngle = _moveAngle + 360;
                }
                else if (_moveAngle > 180)
                {
                    _moveAngle = _moveAngle - 360;
                }
                _currentSmoothSpeed = _moveAngle > 0 ? SmoothSpeed * 0.5f : -SmoothSpeed * 0.5f;
            }
        }


        public void SmoothAngleChange(Vector3 target)
        {
            ///turn to direction;
            if ((target - transform.position).sqrMagnitude < 0.0001f)
            {
                IsSmoothAngle = false;
                return;
            }

            // Players snap instantly with LookAt and store the new yaw as the skill move angle.
            // Other displays turn smoothly.
            if (Me.GetVo() is PlayerVo)
            {
                transform.LookAt(target);
                SkillController.moveAngle = transform.rotation.eulerAngles.y;
                IsSmoothAngle = false;
            }
            else
            {
                float rotY = transform.rotation.eulerAngles.y;
                while (rotY > 180)
                    rotY -= 360;
                while (rotY < -180)
                    rotY += 360;

                // Vector3.Angle gives 0 to 180 degrees. The cross product's y equals the target's
                // x offset, so a target to the left (x offset ≤ 0) gets a negative yaw. For
                // example, the offset (-1, 0, 1) gives -45.
                float dest = Vector3.Angle(Vector3.forward, target - transform.position);

                Vector3 line = Vector3.Cross(Vector3.forward, target - transform.position);
                if (line.y <= 0)
                {
                    dest = -dest;
                }

                if (Math.Abs(dest - rotY) < _currentSmoothSpeed)
                {
                    _destAngle = dest;

                    transform.LookAt(target);
                    IsSmoothAngle = false;
                }
                else
                {
                    _destAngle = dest;
                    _nowAngle = rotY;
                    IsSmoothAngle = true;

                    _currentMovedAngle = 0f;
                    _moveAngle = dest - rotY;
                    if (_moveAngle < -180)
                    {
                        _moveAngle = _moveAngle + 360;
                    }
                    else if (_moveAngle > 180)
                    {
                        _moveAngle = _moveAngle - 360;
                    }
                    _currentSmoothSpeed = _moveAngle > 0 ? SmoothSpeed : -SmoothSpeed;
                }
            }
        }

        public void StopWalk(bool callEndBack = true)
        {
            IsWalking = false;
            // STAND is set only when isMoveOn holds, meaning the state is WALK or a job 1 attack.
            if (isMoveOn())
                ACTControler.SetState(ActionState.STAND);
            MonsterVo mvo = Me.GetMeVoByType<MonsterVo>();
            // Monsters of type 6 keep their queued path points. Every other display has its queue
            // cleared.
            if (mvo == null || mvo.MonsterVO.type != 6)
            {
                this.paths.Clear();
            }
            if (callEndBack)
            {
                // The callback is cleared before it is invoked, so a callback that starts a new
                // move with its own EndCallback keeps it.
                MoveEndCallback tempCallback = EndCallback;
                EndCallback = null;
                if (tempCallback != null)
                {
                    tempCallback(this);
                }
            }
            else
            {
                EndCallback = null;
            }

            if (Me.GetVo().Id == MeVo.instance.Id)
            {
                Singleton<CopyMode>.Instance.IsRunOpenCopy = false;
            }

            if (Me.GetVo().Id == MeVo.instance.Id && AppMap.Instance.mapParser.NeedSyn)
            {
                // Sent in hundredths of a unit and truncated. For example, x = 12.345 gives 1234.
                SendRoleMovePath((ushort)(transform.position.x * 100), (ushort)(transform.position.z * 100));
            }
        }

        public void ChangeSpeed(int speed)
        {
            MoveSpeed = speed;
        }

        public override void Dispose()
        {
            _moveEndCallback = null;
            base.Dispose();
        }

        public void CheackAlpha()
        {
            // Alpha drops to 0.3 on half-transparent map cells or while the role is hidden.
            // ChangeAlpha runs only when the value differs from curAlpha.
            nowx = transform.position.x;
            nowz = transform.position.z;
            float alpha = 1f;
            if (AppMap.Instance.mapParser.isHalf_Transparent(nowx, nowz) || (Me.GetMeVoByType<BaseRoleVo>() != null && Me.GetMeVoByType<BaseRoleVo>().isHide()))
            {
                alpha = 0.3f;
            }
            if (curAlpha != alpha)
            {
                curAlpha = alpha;
                ModelEffectManager.ChangeAlpha(gameObject, alpha);
            }
        }

        protected override void Render()
        {
            // Rechecked only when x or z has changed since the last check. CheackAlpha stores the
            // new position.
            if (nowx != transform.position.x || nowz != transform.position.z)
            {
                CheackAlpha();
            }
            // NPCs take their facing from NPC config, but only while the local player is 3 or more
            // units away.
            if (Me.GetVo().Type == DisplayType.NPC)
            {
                SysNpcVo npc = BaseDataMgr.instance.GetNpcVoById(Me.GetVo().Id);
                if (npc != null)
                {
                    float distance = Vector3.Distance(transform.position, AppMap.Instance.me.GoBase.transform.position);

                    if (distance >= 3)  //当玩家主角的距离小于3米的时候，npc站位不对玩家变更位置
                        this.SmoothAngleChangeByAngle(npc.towards); //npc朝向有配置表中取得
                }
            }
        }


        /// <summary>
        /// Unlike isMoveOn, this accepts STAND and RUN_ATTACK and first rejects roles with a
        /// no-move status. ATTACK still needs job 1.
        /// </summary>
        public bool isCanMove()  //角色状态是否可以进行移动
        {
            BaseRoleVo vo = Me.GetMeVoByType<BaseRoleVo>();
            if (vo != null && vo.IsNoMove())
            {
                return false;
            }
            if (ACTControler.State == ActionState.STAND || ACTControler.State == ActionState.WALK || ACTControler.State == ActionState.RUN_ATTACK)  //站立、容易、跑步
            {
                return true;
            }
            if (ACTControler.State != ActionState.ATTACK)  //不是战斗状态则不可以移动
            {
                return false;
            }
            PlayerVo info = Me.GetMeVoByType<PlayerVo>();
            if (info != null && info.job == 1)  //战士可以取消技能移动
                return true;
            return false;
        }
        public virtual void MoveByAngle(float angle, bool isButtonPress = false)
        {
            if(dismissMove || transform == null)
            {
                return;
            }
            // The skill move angle is updated even when the character cannot move.
            SkillController.moveAngle = angle;
            if (isCanMove())
            {
                //关闭角色菜单
                Singleton<MainView>.Instance.CloseRoleMenu();
                // Joystick movement drops any queued path. Me.ChangeAngle turns the character
                // first, and the old rotation is restored if no step is found. A button press
                // disables the neighbour-tile search.
                paths.Clear();
                Quaternion oriQuaternion = transform.rotation;
                Me.ChangeAngle(angle);

                if (!checkMove(angle, !isButtonPress))
                {
                    transform.rotation = oriQuaternion;
                }
                // For the local player on synced maps, at most one point is sent every 0.8
                // seconds. That point is one step ahead, and only if it is walkable.
                if (Me.GetVo().Id == MeVo.instance.Id && AppMap.Instance.mapParser.NeedSyn && Time.time - curTime > 0.8)
                {
                    sendAngle = angle;
                    curTime = Time.time;
                    Vector3 testPoint = transform.position + transform.forward * 0.62225395f;
                    if (AppMap.Instance.mapParser.isCanMove(testPoint.x, testPoint.z))
                    {
                        SendRoleMovePath((ushort)(testPoint.x * 100), (ushort)(testPoint.z * 100));
                    }
                }
            }
        }
        public bool dismissMove = false;
        private float curTime;
        private float sendAngle;
        private bool checkMoveByTile(int x, int z)
        {
            if (AppMap.Instance.mapParser.isCanMoveByTile(x, z))
            {
                // Tile indices become world coordinates by multiplying with this step length. The
                // same factor is used for the probe in checkMove.
                MoveTo(x * 0.62225395f, z * 0.62225395f);
                return true;
            }
            return false;
        }
        /// <summary>
        /// 一步寻路~
        /// </summary>
        /// <param name="angle"></param>
        private bool checkMove(float angle, bool arround = true)
        {
            // First tries one step straight ahead along the new facing. If that is blocked and the
            // search is allowed, it tests three tiles in the next row or column on the side the
            // angle points to, and walks to the first walkable one.
            Vector3 testPoint = transform.position + transform.forward * 0.62225395f;
            if (AppMap.Instance.mapParser.isCanMove(testPoint.x, testPoint.z))
            {
                MoveTo(testPoint.x, testPoint.z);
                return true;
            }
            if (arround)
            {
                // 1.6070609 is the reciprocal of the step length, so this gives tile indices,
                // truncated toward zero. For example, position (3.0, 5.0) gives tile (4, 8), and
                // an angle of 10 tests (3,9), (4,9) and (5,9).
                int cx = (int)(transform.position.x * 1.6070609f);
                int cz = (int)(transform.position.z * 1.6070609f);
                if (angle > -45 && angle <= 45)
                {
                    for (int i = -1; i <= 1; i++)
                    {
                        if (checkMoveByTile(cx + i, cz + 1))
                        {
                            return true;
                        }
                    }
                }
                else if (angle > 45 && angle <= 135)
                {
                    for (int i = -1; i <= 1; i++)
                    {
                        if (checkMoveByTile(cx + 1, cz + i))
                        {
                            return true;
                        }
                    }
                }
                else if (angle > -225 && angle < -135)
                {
                    for (int i = -1; i <= 1; i++)
                    {
                        if (checkMoveByTile(cx + i, cz - 1))
                        {
                            return true;
                        }
                    }
                }
                else
                {
                    for (int i = -1; i <= 1; i++)
                    {
                        if (checkMoveByTile(cx - 1, cz + i))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            else
            {
                return false;
            }
        }
        void SendRoleMovePaths(List<PCustomDataType.PPath> list)
        {
            // Remembers the last point so that a later single-point send to the same spot is
            // skipped. The list must not be empty.
            curPath.x = list[list.Count - 1].x;
            curPath.y = list[list.Count - 1].y;
            Singleton<MapMode>.Instance.SendRoleMovePath(list);
        }
        PCustomDataType.PPath curPath = new PCustomDataType.PPath();
        void SendRoleMovePath(ushort x, ushort y)
        {
            // A point equal to the last one sent is dropped, except for (0, 0), which is always
            // sent.
            if (curPath.x == x && curPath.y == y)
            {
                if (!(x == 0 && y == 0))
                    return;
            }
            curPath.x = x;
            curPath.y = y;
            Singleton<MapMode>.Instance.SendRoleMovePath(new PCustomDataType.PPath[] { curPath });
        }

        /// <summary>
        /// 获取Me对象
        /// </summary>
        /// <returns></returns>
        public BaseRoleVo GetMeVo()
        {
            return Me.GetVo() as BaseRoleVo;
        }
        public T GetMeVoByType<T>() where T : DisplayVo
        {
            return Me.GetVo() as T;
        }
        /// <summary>
        /// Remaining path points, in hundredths of a unit, taken from the front one at a time.
        /// </summary>
        List<PCustomDataType.PPath> paths = new List<PCustomDataType.PPath>();
        public void SetMovePath(List<PCustomDataType.PPath> paths, MoveEndCallback endCallback = null)
        {
            if(dismissMove)
            {
                return;
            }
            // The list is copied first, and the first point is taken off the copy; the caller's
            // list stays as it was.
            this.paths.Clear();
            this.paths.AddRange(paths);
            EndCallback = endCallback;
            if (paths != null && paths.Count > 0)
            {
                // The local player on a synced map sends the whole path once. The first point then
                // starts immediately with a forced turn.
                if (Me.GetVo().Id == MeVo.instance.Id && AppMap.Instance.mapParser.NeedSyn)
                {
                    SendRoleMovePaths(paths);
                }
                PCustomDataType.PPath path = this.paths[0];
                this.paths.RemoveAt(0);
                PathMoveto(path.x / 100f, path.y / 100f, true);
            }
        }
        /// <summary>
        /// Like MoveTo, but with no speed check and EndCallback left untouched, so the callback set
        /// by SetMovePath survives from point to point.
        /// </summary>
        private void PathMoveto(float x, float y, bool isLookAt, bool sendMessage = true)
        {
            Target.x = x;
            Target.y = y;

            if (isLookAt || Me.GetVo().Id != MeVo.instance.Id)//如果是别的玩家，则强制播放转向
            {
                cVector3.x = x;
                cVector3.z = y;
                cVector3.y = transform.position.y;
                SmoothAngleChange(cVector3);
            }

            if (ACTControler != null)
            {
                ACTControler.SetState(ActionState.WALK);
            }
            IsWalking = true;
        }
        protected bool MoveFromPath(BaseControler bc)
        {
            // Takes points only from this controller's own queue. It returns false when the queue
            // is empty so MoveForward calls StopWalk.
            if (bc == this && paths != null && paths.Count > 0)
            {
                PCustomDataType.PPath path = paths[0];
                paths.RemoveAt(0);
                PathMoveto(path.x / 100f, path.y / 100f, true, false);
                return true;
            }
            return false;
        }
    }
}
