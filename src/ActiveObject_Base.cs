/*
 * Base class for interactive scene objects that are synchronized over Photon. InitObject hands the
 * object to its model manager, sets depth from height and registers the object with
 * CombatFieldInfo. Subclasses call InitObject first and then decide whether the object is active.
 * A role's use arrives either as an RPC carrying a PhotonView id, which is resolved to a
 * CombatRole, or directly with the role; subclasses extend the role overload.
 */
using UnityEngine;

public class ActiveObject_Base : Photon.MonoBehaviour
{
	public int missionId;

	public enum Enum_ActiveActionType
	{
		E_Collision,//主动碰撞型
		E_BtnClick,//被动碰撞型
		E_StepOn,
	}
	public Enum_ActiveActionType actionType;

        public enum Enum_ActiveObjectType
        {
             E_LootItem,//战场掉落物品
             E_Chest,//宝箱
             E_Trap,//陷阱机关
             E_SingleItem,//单人物品
             E_Talent,//天赋NPC
             E_EquipUpgrade,//装备升级NPC
             E_Language,//语言选择NPC
             E_MultiPlay,   //多人联机
             E_Locker,//上锁的房间
        }
	public Enum_ActiveObjectType objType;


	/// <summary>
	/// Starts false and changes only through SetActive, so an object stays inactive until its
	/// subclass turns it on.
	/// </summary>
	public bool isActive { get { return _isActive; } }
    bool _isActive = false;
	public string activeSound;
	public string activeObjName;//用于打开面板的名字栏显示
	public ActiveObject_ModelManager modelManager;

	//是否显示玩家对该物体的操作浮动文本提示
	public bool isShowHint = true;


    /// <summary>
    /// The world position with z dropped.
    /// </summary>
    public Vector2 positionV2{
        get { return new Vector2(transform.position.x,transform.position.y); }
    }





    /// <summary>
    /// 激活类主要用到InitObject方法
    /// 使用PunRPC,方便当其他角色加入到房间里时，调用该方法初始化该物体属性
    /// </summary>
    [PunRPC]
    public virtual void InitObject()
    {
        // modelManager must be assigned before this runs; SetOwner also resets its body boxes.
        modelManager.SetOwner(this);

        modelManager.OnYChanged(transform.position.y);



        CombatFieldInfo.instance.AddActiveObject(this);
    }

    public virtual void SetActive(bool value)
    {
        _isActive = value;
    }

    /// <summary>
    /// This is the RPC form. An unknown view id, or a view without a CombatRole, is ignored
    /// silently; otherwise the call goes to the role overload.
    /// </summary>
    [PunRPC]
    public virtual void OnRoleActive(int photonViewId)
    {
        PhotonView pv = PhotonView.Find(photonViewId);

        if (pv == null)
        {
            return;
        }
        CombatRole role = pv.GetComponent<CombatRole>();


        if (role == null)
        {
            return;
        }


        OnRoleActive(role);
    }


    public virtual void OnRoleActive(CombatRole role)
    {
        // Plays the configured sound when one is set, so subclasses that call this first play it
        // on every use.
        if (!string.IsNullOrEmpty(activeSound))
        {
            SoundCue.PlayPrefabAndDestroy(activeSound);
        }
    }


    public virtual void OnDispose()
    {
    }


    public virtual void OnPlayerEnterRange()
    {
    }


    public virtual void OnPlayerExitRange()
    {
    }


}
