/*
 * Builds a dog character from a prefab chosen by its numeric key and, once Unity starts it, fits
 * it with saved dress-up items, a shadow, a box collider, touch-animation objects and two IK
 * chains. The static Generate and Replace helpers instantiate the prefab, name the object after
 * the key and add the Dog component; Awake reads the key back from that name. Start then runs the
 * init steps in a fixed order. Dress choices and hues persist in UserData under per-dog string
 * keys and are applied through SetDress and SetDressHue. Cloth items are existing children that
 * are switched on and off, while other items are instantiated on first use and cached.
 */
using UnityEngine;
using System.Collections.Generic;

public class Dog : Entity
{
	public enum ShadowType
	{
		Projector,
		Plane,
		None,
	}

	public enum DressLocation
	{
		Hat=0,
		Glass,
		Collar,
		Cloth,

		Count
	}

	/// <summary>
	/// Read only by InitShadow during Start, so it must be set before Start runs, for example right
	/// after Generate; None adds no shadow.
	/// </summary>
	public ShadowType CurShadowType = ShadowType.Projector;
	
	/// <summary>
	/// Overwritten in Awake with the integer parsed from the object name.
	/// </summary>
	protected int mKey = 1001;
	protected List<DogTouchAnimation> mDogTouchAnimations;
	
	/// <summary>
	/// Keyed by dress key: the effect object that goes with each cloth item.
	/// </summary>
	protected Dictionary<string, GameObject> mClothFxs;
	/// <summary>
	/// Holds cloth models found at init plus hat, glass and collar items added on demand by
	/// InstantiateDressOnce, all keyed by dress key.
	/// </summary>
	protected Dictionary<string, GameObject> mDresses;
	/// <summary>
	/// Attachment anchors per location; Cloth maps to the dog root itself.
	/// </summary>
	protected Dictionary<DressLocation, GameObject> mLocations;
	
	public Dog()
	{
	}

	protected static T Generate<T>(int key, GameObject parent)
	where T : Dog
	{
		return Generate<T>(key, parent, Vector3.zero);
	}
	
	/// <summary>
	/// The object is named after the key before AddComponent because Awake parses that name, and
	/// Unity calls Awake while the component is being added to an active object.
	/// </summary>
	protected static T Generate<T>(int key, GameObject parent, Vector3 offset)
	where T : Dog
	{
		// instantiate a baby model and make it child of parent
		GameObject dog = 
			WJUtils.InstantiatePrefab("Entities/Characters/Prefab/" + DogTemplate.Tem(key.ToString()).PrefabName, 
			                          parent);
		dog.transform.localPosition = offset;
		dog.name = key.ToString();
		
		T baby = null;
		baby = dog.AddComponent<T>();
		return baby;
	}

	/// <summary>
	/// The new dog takes the target's parent and local position, rotation and scale, so the target
	/// must have a parent; Destroy removes the target only at the end of the frame.
	/// </summary>
	protected static T Replace<T>(int key, GameObject replaceTarget, bool autoDesrotyTarget=true)
	where T : Dog
	{
		T dog = Generate<T>(key, replaceTarget.transform.parent.gameObject);
		dog.transform.localPosition = replaceTarget.transform.localPosition;
		dog.transform.localRotation = replaceTarget.transform.localRotation;
		dog.transform.localScale = replaceTarget.transform.localScale;
		if(autoDesrotyTarget)
			GameObject.Destroy(replaceTarget);

		return dog;
	}
	
	public static Dog Generate(int key, GameObject parent)
	{
		return Generate(key, parent, Vector3.zero);
	}

	public static Dog Generate(int key, GameObject parent, Vector3 offset)
	{
		return Generate<Dog>(key, parent, offset);
	}

	public static Dog Replace(int key, GameObject replaceTarget, bool autoDesrotyTarget=true)
	{
		return Replace<Dog>(key, replaceTarget, autoDesrotyTarget);
	}
	
	/// <summary>
	/// With location Hat and dogKey 7 this gives "[Dress]_7_Hat", so each dog and slot has its own
	/// saved choice.
	/// </summary>
	public static string ToDogDressKey(DressLocation location, int dogKey)
	{
		return "[Dress]_" + dogKey + "_" + location.ToString();
	}

	/// <summary>
	/// With dressKey "a" the same inputs give "[DressHue]_7_Hat_a", so each item remembers its own
	/// hue.
	/// </summary>
	public static string ToDogDressHueKey(DressLocation location, int dogKey, string dressKey)
	{
		return "[DressHue]_"+dogKey+"_"+location.ToString()+"_"+dressKey;
	}

	#region properties
    public int Key
	{
		get{ return mKey; }
		set{ mKey = value; }
	}

	public DogTemplate Template
	{
		get
		{
			return DogTemplate.Tem(mKey.ToString());
		}
	}

 	#endregion	
	
	void Awake()
	{
		// Throws FormatException if the object name is not an integer, such as a dog placed in a
		// scene without being renamed.
		Key  = int.Parse(gameObject.name);

		SuperAwake();
	}

	// Use this for initialization
	void Start () 
	{
		SuperStart();
	}

	#region IK
	public TALVAREN.IKAnim LeftIK { get; set; }

	public TALVAREN.IKAnim RightIK { get; set; }
	#endregion
	
	#region abstract functions
	protected virtual void SuperAwake()
	{
	}
	
	protected virtual void SuperStart()
	{
		// InitDress and InitShadow both depend on the key that Awake set. The touch list must
		// exist before HideTouchObj or ShowTouchObj are called.
		InitDress ();
		InitShadow();
		InitDogCollider ();
		InitDogTouchAnimations();
		InitIK();
	}

	protected void HideTouchObj()
	{
		for(int i = 0; i < mDogTouchAnimations.Count; i++)
		{
			mDogTouchAnimations[i].gameObject.SetActive(false);
		}
	}

	protected void ShowTouchObj()
	{
		for(int i = 0; i < mDogTouchAnimations.Count; i++)
		{
			mDogTouchAnimations[i].gameObject.SetActive(true);
		}
	}

	protected void InitDress()
	{
		mClothFxs = new Dictionary<string, GameObject>();
		mDresses = new Dictionary<string, GameObject>();
		var dic = DressUpTemplate.Dic ();
		GameObject go;
		// The hat, glass and collar anchors, and every cloth effect, are searched for under this
		// bone root.
		var rotStrips = WJUtils.FindGameObjectByName (gameObject, "Bip01");
		mLocations = new Dictionary<DressLocation, GameObject>();
		mLocations.Add (DressLocation.Cloth, gameObject);
		mLocations.Add (DressLocation.Hat, WJUtils.FindGameObjectByNameInAllChildren(rotStrips, "location_Hat"));
		mLocations.Add (DressLocation.Glass, WJUtils.FindGameObjectByNameInAllChildren(rotStrips, "location_Glass"));
		mLocations.Add (DressLocation.Collar, WJUtils.FindGameObjectByNameInAllChildren(rotStrips, "location_Collar"));

		// Only cloth entries are registered here. Each one needs an effect object under Bip01 and
		// a model under the dog with the template's names, because both are deactivated straight
		// after lookup.
		foreach(var kv in dic)
		{
			if(kv.Value.DressType == (int)DressLocation.Cloth)
			{
				go = WJUtils.FindGameObjectByName (rotStrips, kv.Value.DressEeffect);
				go.SetActive (false);
				mClothFxs.Add(kv.Value.key, go);
				
				go = WJUtils.FindGameObjectByName(gameObject, kv.Value.PrefabName);
				go.SetActive(false);
				mDresses.Add(kv.Value.key, go);
			}
		}
		
		// init dress
		var glass = GetDress (DressLocation.Glass);
		var collar = GetDress (DressLocation.Collar);
		var hat = GetDress (DressLocation.Hat);
		var cloth = GetDress (DressLocation.Cloth);
		SetDress (DressLocation.Glass, glass, false, false);
		SetDress (DressLocation.Cloth, cloth, false, false);
		SetDress (DressLocation.Hat, hat, false, false);
		SetDress (DressLocation.Collar, collar, false, false);
		SetDressHue (DressLocation.Glass, glass, GetDressHue (DressLocation.Glass, glass), false);
		SetDressHue (DressLocation.Cloth, cloth, GetDressHue (DressLocation.Cloth, cloth), false);
		SetDressHue (DressLocation.Hat, hat, GetDressHue (DressLocation.Hat, hat), false);
		SetDressHue (DressLocation.Collar, collar, GetDressHue (DressLocation.Collar, collar), false);

	}
	
	/// <summary>
	/// A cached key returns at once. Hat and Glass types parent to the child named LocationName
	/// under their own anchor; any other type uses the Collar anchor. The new item stays inactive
	/// until SetDress enables it.
	/// </summary>
	protected void InstantiateDressOnce(string dressKey)
	{
		if (!mDresses.ContainsKey (dressKey)) 
		{
			var dress = DressUpTemplate.Tem(dressKey);
			GameObject go;
			GameObject parent = null;
			if (dress.DressType == (int)DressLocation.Hat) 
			{
				parent = WJUtils.FindGameObjectByName (mLocations [DressLocation.Hat], dress.LocationName);
			} 
			else if (dress.DressType == (int)DressLocation.Glass) 
			{
				parent = WJUtils.FindGameObjectByName (mLocations [DressLocation.Glass], dress.LocationName);
			} 
			else 
			{
				parent = WJUtils.FindGameObjectByName (mLocations [DressLocation.Collar], dress.LocationName);
			}

			go = WJUtils.InstantiatePrefab ("Entities/DressUp/Prefab/" + dress.PrefabName, parent);
			go.SetActive (false);
			mDresses.Add (dress.key, go);
		}
	}
	
	protected void InitShadow()
	{
		if (CurShadowType == ShadowType.Projector) 
		{
			// The projector is attached to the child named after the template's prefab name rather
			// than to the root.
			WJUtils.InstantiatePrefab ("Projectors/ShadowProjector",
				                      WJUtils.FindGameObjectByNameInAllChildren (gameObject, Template.PrefabName));
		} 
		else if (CurShadowType == ShadowType.Plane) 
		{
			var shadow = WJUtils.InstantiatePrefab ("Entities/Items/Prefab/Shadow_Dog", gameObject);
			shadow.name = "Shadow_Dog";
		}
	}
	
	protected void InitDogCollider()
	{
		// Any existing collider is replaced. The new box spans local y from 0 to 0.5, since its
		// centre is 0.25 and its height is 0.5.
		if (gameObject.collider) 
		{
			GameObject.Destroy(gameObject.collider);
		}
		var collider = gameObject.AddComponent<BoxCollider>();
		collider.center = new Vector3(0, 0.25f, 0);
		collider.size = new Vector3(0.5f, 0.5f, 0.5f);
	}

	/// <summary>
	/// 初始化Dog身上的触摸动画控制器，一般用于Bubble气泡		
	/// </summary>
	protected void InitDogTouchAnimations()
	{
		mDogTouchAnimations = new List<DogTouchAnimation>();
		var compents = gameObject.GetComponentsInChildren<DogTouchAnimation>();
		for(int i = 0; i < compents.Length; i++)
		{
			// Each touch object is moved to the CHAR layer.
			compents[i].gameObject.layer = LayerMask.NameToLayer("CHAR"); 
			mDogTouchAnimations.Add(compents[i]);
		}
		HideTouchObj();
	}

	protected void InitIK()
	{
		
		// step1. get object contains IK component
		GameObject LeftIKParent = WJUtils.FindGameObjectByNameInAllChildren( this.gameObject, "LeftIK");
		if(LeftIKParent == null)
		{
			Debug.LogError("缺少 ‘LeftIK’ 找王明");
		}
		LeftIK = LeftIKParent.GetComponent<TALVAREN.IKAnim>();
		LeftIK.TargetType = TALVAREN.IKProcessor.IKTailType.Position;
		LeftIK.Weight = 1;
		
		LeftIKParent = WJUtils.FindGameObjectByNameInAllChildren( this.gameObject, "RightIK");
		if(LeftIKParent == null)
		{
			Debug.LogError("缺少 ‘RightIK’ 找王明");
		}
		RightIK = LeftIKParent.GetComponent<TALVAREN.IKAnim>();
		RightIK.TargetType = TALVAREN.IKProcessor.IKTailType.Position;
		RightIK.Weight = 1;
		
		
		// Turns off every RotationLimit found on the bones of both chains.
		for (int i=0; i<RightIK.Bones.Length; i++)
		{
			TALVAREN.RotationLimit limitComponent = RightIK.Bones[i].Trans.GetComponent<TALVAREN.RotationLimit>();
			if (limitComponent != null)
			{
				limitComponent.enabled = false;
			}
		}
		for (int i=0; i<LeftIK.Bones.Length; i++)
		{
			TALVAREN.RotationLimit limitComponent = LeftIK.Bones[i].Trans.GetComponent<TALVAREN.RotationLimit>();
			if (limitComponent != null)
			{
				limitComponent.enabled = false;
			}
		}
	}

	#endregion
	
	#region functions
	protected void HideGameObject(ref Dictionary<string, GameObject> dic)
	{
		foreach(var kv in dic)
		{
			kv.Value.SetActive(false);
		}
	}
	
	/// <summary>
	/// Works because the enum values Hat=0, Glass=1, Collar=2 and Cloth=3 match the integer
	/// DressType values in the templates.
	/// </summary>
	protected void HideDresses(DressLocation type)
	{
		int _type =  (int)type;
		
		foreach(var kv in mDresses)
		{
			DressUpTemplate temp = DressUpTemplate.Tem(kv.Key);
			if(_type == temp.DressType)
			{
				kv.Value.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// The key is saved first, even when empty, which records "nothing worn". Every item at the
	/// location is then hidden. A non-empty Cloth key must be one registered in InitDress, while
	/// other keys are instantiated on demand. Change particles go on the dog root for cloth and on
	/// the item's parent anchor for anything else.
	/// </summary>
	public void SetDress(DressLocation location, string key = "", bool changeEffect = false, bool updateValue = true)
	{
		if (updateValue) 
		{
			Singleton<UserData>.Instance.SetValue(ToDogDressKey (location, mKey), key);
		}
		HideDresses (location);
		switch (location) 
		{
		case DressLocation.Cloth: 
		{
			HideGameObject(ref mClothFxs);
			if(key == string.Empty)
			{
				return;
			}
			mClothFxs[key].SetActive(true);
			mDresses[key].SetActive(true);
			if(changeEffect)
			{
				WJUtils.InstantiatePrefab("Particles/ChangeClothes/ChangeClothes", mLocations[location]);
			}
			break;
		}
		default:
		{
			if(key == string.Empty)
			{
				return;
			}
			InstantiateDressOnce(key);
			mDresses[key].SetActive(true);
			if(changeEffect)
			{
				WJUtils.InstantiatePrefab("Particles/ChangeOther/ChangeOther", 
				                          mDresses[key].transform.parent.gameObject);
			}
			break;
		}
		}
	}
	
	/// <summary>
	/// Returns an empty string when nothing has been saved for this dog and location.
	/// </summary>
	public string GetDress(DressLocation location)
	{
		return (string)Singleton<UserData>.Instance
			.GetValue (ToDogDressKey (location, mKey), string.Empty);
	}

	/// <summary>
	/// A negative hue, which is the default and also the stored fallback, sets "_HueFactor" to -0.1
	/// and leaves the colour alone. Otherwise the factor becomes 1 and the colour comes from
	/// Hue2RGB(hue, 1). The item's root object needs a renderer.
	/// </summary>
	public void SetDressHue(DressLocation location, string dressKey, int hue = -1, bool updateValue = true)
	{
		// empty key, means the dress is not existed.
		if (dressKey == string.Empty)
			return;
		// update userdata
		if (updateValue) 
		{
			Singleton<UserData>.Instance.SetValue(ToDogDressHueKey(location, mKey, dressKey), hue);
		}

		// init dress
		InstantiateDressOnce (dressKey);
		// set hue value on
		if (hue < 0) 
		{
			mDresses[dressKey].renderer.material.SetFloat("_HueFactor", -0.1f);
		} 
		else 
		{
			mDresses[dressKey].renderer.material.SetFloat("_HueFactor", 1f);
			mDresses[dressKey].renderer.material.color = WJUtils.Hue2RGB(hue, 1);
		}
	}
	
	/// <summary>
	/// Returns -1 when no hue has been saved, which SetDressHue handles through its negative
	/// branch.
	/// </summary>
	public int GetDressHue(DressLocation location, string dresskey)
	{
		return (int)Singleton<UserData>.Instance	
			.GetValue (ToDogDressHueKey (location, mKey, dresskey), -1);
	}

	#endregion

}
