/*
 * Lines up a party model on the world map: Init places the master player, the current pet in a
 * slot cloned from the master slot, and buddies from the active battle formation under slot
 * objects, moves them to this object's layer and records each slot's Animation. Rolling starts
 * walk animations and the surface rotation tween and sets a countdown; FixedUpdate counts it down
 * and StopRolling returns everyone to stand. Formation changes and pet Show events, subscribed in
 * Awake and removed in OnDestroy, re-place the buddies or add a pet that was missing at Init.
 * Terminate detaches the characters from every slot.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Assets.Core;
using Assets.Core.Helper;
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.BuddyModule;
using Assets.GameLogic.GameModules.BattleFormation;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.MiracleModule;
using Assets.GameLogic.GameModules.Worldmap;
using Assets.GameLogic.GameModules.DungeonModule;

/// <summary>
/// 世界地图上排成一排走动的队伍
/// </summary>
public class TeamController : MonoBehaviour
{
    public GameObject masterLoc;
    public GameObject petLoc;
    public GameObject[] buddyLocs;

    public float duration;
    public GameObject surface;
    public GameObject surfacePvp;
    public GameObject gizmos;

    /// <summary>
    /// Kept in a field so the same delegate instance that Awake adds to ChangeEvent can be removed
    /// again in OnDestroy.
    /// </summary>
    private Assets.GameLogic.GameModules.BattleFormation.FormationChange _formationChangeEvent;
    /// <summary>
    /// Maps each slot object to the Animation of the character placed in it; AddStaff adds entries
    /// and RemoveStaff drops them. Dictionary.Add throws on a duplicate key, so a slot must be
    /// emptied by RemoveStaff before it is filled again.
    /// </summary>
    private Dictionary<GameObject, Animation> _playerAnimations = new Dictionary<GameObject, Animation>();
    /// <summary>
    /// Seconds left before the team stops walking: zero means stopped (see IsStopped), a positive
    /// value means rolling.
    /// </summary>
    private float _timeToStop;
    /// <summary>
    /// False when Init found no current pet; MiraclePetInfo then adds the pet on the first Show
    /// event and sets it back to true so it is added only once.
    /// </summary>
    private bool _petShown = true;
    /// <summary>
    /// Created only by Init, and only when a child named "Camera" exists; ShowTeam uses it.
    /// </summary>
    private TweenPosition _tweenCamera;

    void Awake()
    {
        _formationChangeEvent = new Assets.GameLogic.GameModules.BattleFormation.FormationChange(OnFormationChanged);
        Module<BattleFormationMgr>.Instance.ChangeEvent += _formationChangeEvent;
        Module<MiracleMgr>.Instance.PetMgr.RegisterEvent(MiraclePetInfo);

        // Keeps FixedUpdate from running until Init enables the component.
        enabled = false;
        gizmos.transform.localRotation = Quaternion.Euler(0f, 0f, 9f);
    }

    void OnDestroy()
    {
        // The modules may already be gone at teardown, so each unsubscribe is guarded.
        if (Module<BattleFormationMgr>.Instance != null)
        {
            Module<BattleFormationMgr>.Instance.ChangeEvent -= _formationChangeEvent;
        }

        if (Module<MiracleMgr>.Instance != null)
        {
            Module<MiracleMgr>.Instance.PetMgr.UnregisterEvent(MiraclePetInfo);
        }
    }

    void FixedUpdate()
    {
        if (_timeToStop > 0f)
        {
            // Subtracts Time.deltaTime inside FixedUpdate, so the step is the fixed timestep. A last
            // step that lands on zero stops at once; one that overshoots stops on the next step.
            _timeToStop -= Time.deltaTime;
            if (_timeToStop == 0f)
            {
                StopRolling();
            }
        }
        else if (_timeToStop < 0f)
        {
            StopRolling();
        }
    }

    public void Init()
    {
        enabled = true;

        // 速度跟大地图zoom相关
        TweenRotation rotateSkin = surface.GetComponent<TweenRotation>();
        // The surface rotation tween takes the same duration value that Rolling uses for its
        // countdown.
        rotateSkin.duration = this.duration;

        Player master = Module<CharacterManager>.Instance.MasterPlayer();
        // Without a master player Init returns here, after enabling the component but before any
        // staff, pet slot, formation, camera tween or pvp surface is set up.
        if (master == null)
        {
            return;
        }

        // 队长
        AddStaff(masterLoc, master);

        // 宠物
        InitPetObject();
        // With no current pet the cloned pet slot stays empty and _petShown is cleared so a later
        // Show event can fill it.
        Pet curPet = Module<MiracleMgr>.Instance.PetMgr.CurrentPet;
        if (curPet != null)
        {
            AddStaff(petLoc, curPet);
        }
        else
        {
            _petShown = false;
        }

        // An enabled NavMotionControler on the master is stopped before the formation is laid out.
        NavMotionControler ctrl = master.GetComponent<NavMotionControler>();
        if (ctrl != null && ctrl.enabled)
        {
            ctrl.Stop();
        }

        // 战斗阵型
        RefreshFormation();

        // The pvp flag decides both the grayscale camera effect and whether surfacePvp is active.
        bool bPvp = Module<WorldmapModule>.Instance.CurrentMap.PvpScene;
        Transform camObject = transform.Find("Camera");
        if (camObject != null)
        {
            // hacking camera...
            Vector3 pos = camObject.localPosition;
            _tweenCamera = camObject.gameObject.AddComponent<TweenPosition>();
            // The camera tween moves from 5 units above its current local position down to it in
            // 0.5 seconds with ease-in.
            _tweenCamera.from = pos + new Vector3(0f, 5f, 0f);
            _tweenCamera.to = pos;
            _tweenCamera.duration = 0.5f;
            _tweenCamera.method = UITweener.Method.EaseIn;

            if (bPvp)
            {
                camObject.gameObject.AddComponent<GrayscaleEffect>();
            }
        }

        if (surfacePvp != null)
        {
            // SetActiveRecursively applies the flag to surfacePvp and all its children.
            surfacePvp.SetActiveRecursively(bPvp);
        }
    }

    /// <summary>
    /// Empties the master slot, the pet slot and each buddy slot through RemoveStaff.
    /// </summary>
    public void Terminate()
    {
        // 队长
        RemoveStaff(masterLoc);
        // 宠物
        RemoveStaff(petLoc);
        // 同伴
        foreach (GameObject go in buddyLocs)
        {
            RemoveStaff(go);
        }
    }

    public bool IsStopped()
    {
        // Exact zero is reached only through StopRolling or before the first Rolling, so a partly
        // elapsed countdown counts as moving.
        return _timeToStop == 0f;
    }

    /// <summary>
    /// Cross-fades the master and buddy slots that have a recorded Animation; the pet slot is not
    /// included even when it has an entry.
    /// </summary>
    public void DoStaffAction(string action)
    {
        if (_playerAnimations.ContainsKey(masterLoc))
        {
            _playerAnimations[masterLoc].CrossFade(action);
        }

        foreach (GameObject go in buddyLocs)
        {
            if (_playerAnimations.ContainsKey(go))
            {
                _playerAnimations[go].CrossFade(action);
            }
        }
    }

    public void Rolling()
    {
        // Walk animations, the surface tween and folding the main buttons start only from the
        // stopped state; while already rolling, a call just resets the countdown and so extends
        // the walk.
        if (_timeToStop == 0f)
        {
            if (masterLoc.animation != null)
            {
                masterLoc.animation.Play("Staff@walk");
            }
            if (petLoc.animation != null)
            {
                petLoc.animation.Play("Staff@walk");
            }
            foreach (GameObject go in buddyLocs)
            {
                if (go.animation != null)
                {
                    go.animation.Play("Staff@walk");
                }
            }
            // After the slot objects play "Staff@walk", the characters' own Animations cross-fade
            // to "walk".
            DoStaffAction("walk");

            surface.GetComponent<TweenRotation>().enabled = true;

            if (MainUI.Instance != null)
            {
                MainUI.Instance.ButtonController.FoldButtons(true);
            }
        }

        // The countdown is halved while the dungeon state is processing an event: with duration 2
        // it is 1 second, otherwise 2.
        _timeToStop = Module<DungeonModule>.Instance.State.EventProcessing ? duration / 2f : duration;
    }

    public void ShowTeam(bool show)
    {
        // Plays the camera tween forward when show is true and backward otherwise, then resets it;
        // it depends on Init having created the tween.
        _tweenCamera.Play(show);
        _tweenCamera.Reset();
    }

    private void StopRolling()
    {
        // Zeroed first so IsStopped turns true and the next Rolling call restarts the walk
        // animations.
        _timeToStop = 0f;
        if (masterLoc.animation != null)
        {
            masterLoc.animation.Play("Staff@stand");
        }
        if (petLoc.animation != null)
        {
            petLoc.animation.Play("Staff@stand");
        }
        foreach (GameObject go in buddyLocs)
        {
            if (go.animation != null)
            {
                go.animation.Play("Staff@stand");
            }
        }
        DoStaffAction("stand");

        surface.GetComponent<TweenRotation>().enabled = false;
    }

    private void OnFormationChanged(Assets.GameLogic.GameModules.BattleFormation.ChangeReason reason)
    {
        // Every change reason leads to a full re-layout of the buddy slots.
        RefreshFormation();
    }

    private void RemoveStaff(GameObject obj)
    {
        if (obj != null)
        {
            // Only the first child of a slot is inspected; it may hold a Player, a Pet or both,
            // and each found one is removed from the scene.
            int count = obj.transform.childCount;
            if (count > 0)
            {
                Transform child = obj.transform.GetChild(0);
                if (child != null)
                {
                    Player player = child.gameObject.GetComponent<Player>();
                    if (player != null)
                    {
                        player.RemoveFromScene();
                        // The removed character is put back on layer 0 after leaving the team's
                        // layer.
                        DRAVEVANHelper.SetLayer(player.gameObject, 0);
                        _playerAnimations.Remove(obj);
                    }

                    Pet pet = child.gameObject.GetComponent<Pet>();
                    if (pet != null)
                    {
                        pet.RemoveFromScene();
                        DRAVEVANHelper.SetLayer(pet.gameObject, 0);
                        _playerAnimations.Remove(obj);
                    }
                }
            }
        }
    }

    private void AddStaff(GameObject obj, Pet pet)
    {
        if (obj != null && pet != null)
        {
            // The pet is moved to the slot's origin, its bars are hidden and it takes this
            // object's layer before its Animation is recorded.
            pet.MoveBackToScene(obj.transform, Vector3.zero);
            pet.showAllBar(false);

            DRAVEVANHelper.SetLayer(pet.gameObject, this.gameObject.layer);

            Animation animation = pet.GetComponentInChildren<Animation>();
            if (animation != null)
            {
                animation.Play();
                // Only a pet that has an Animation among its children gets a dictionary entry.
                _playerAnimations.Add(obj, animation);
            }
        }
    }

    private void AddStaff(GameObject obj, Player player)
    {
        if (obj != null && player != null)
        {
            // Same steps as the Pet overload, but hides the bar through CharacterBar.
            player.MoveBackToScene(obj.transform, Vector3.zero);
            player.CharacterBar.ShowBar(false);

            DRAVEVANHelper.SetLayer(player.gameObject, this.gameObject.layer);

            Animation animation = player.GetComponentInChildren<Animation>();
            if (animation != null)
            {
                animation.Play();
                _playerAnimations.Add(obj, animation);
            }
        }
    }

    /// <summary>
    /// Clears all buddy slots, then fills them in formation order from the first slot on.
    /// </summary>
    private void RefreshFormation()
    {
        // 移除旧阵型
        foreach (GameObject obj in buddyLocs)
        {
            RemoveStaff(obj);
        }

        // 根据战斗阵型摆放playerLoc
        BattleFormation formation = Module<BattleFormationMgr>.Instance.ActiveFormation;
        if (formation != null)
        {
            Player master = Module<CharacterManager>.Instance.MasterPlayer();
            uint masterId = master.RoleDynamicInfo.m_dwRoleID;
            BattleFormationCell[] cells = formation.GetCellsByOrder();
            int objIndex = 0;
            BuddyTeam buddies = Module<BuddyManager>.Instance.BuddyTeam;
            foreach (BattleFormationCell cell in cells)
            {
                // Cells with order 0 and the master's own cell are skipped. For cells ordered 1,
                // 2, 3 with the master at 1, the buddies of cells 2 and 3 go to buddyLocs[0] and
                // buddyLocs[1].
                if (cell.Order == 0 || cell.PlayerRoleID == masterId)
                {
                    continue;
                }
                Player player = buddies.GetBuddyByRoleID(cell.PlayerRoleID);
                // A cell whose role ID has no buddy does not use up a slot.
                if (player != null)
                {
                    AddStaff(buddyLocs[objIndex++], player);
                }
            }
        }
    }

    private void InitPetObject()
    {
        // The pet slot is a clone of masterLoc under the same parent with its rotation and scale,
        // moved to a fixed local position and stripped of the children it copied.
        petLoc = UnityEngine.Object.Instantiate(masterLoc) as GameObject;
        petLoc.name = "Pet";
        Transform tf = petLoc.transform;
        Transform tm = masterLoc.transform;
        tf.parent = tm.parent;
        tf.localRotation = tm.localRotation;
        tf.localScale = tm.localScale;

        //pet 的位置
        tf.localPosition = new Vector3(-0.4184952f, 15.89f, -0.2740426f);

        //把宠物身上附加的模型层del掉
        DRAVEVANHelper.ClearChildren(tf);
    }

    private void MiraclePetInfo(MiracleChangeReason reason)
    {
        // Only the Show reason is handled, and only when a pet exists and none was shown at Init.
        if (reason == MiracleChangeReason.Show)
        {
            MiraclePetMgr miraclePetMgr = Module<MiracleMgr>.Instance.PetMgr;
            if (miraclePetMgr.CurrentPet != null && !_petShown)
            {
                AddStaff(petLoc, miraclePetMgr.CurrentPet);

                _petShown = true;
            }
        }
    }
}
