/*
 * Builds and serves a fixed catalog of wearable items (hats, glasses, collars and clothes), one
 * DressUpTemplate per item, kept in one shared static dictionary under keys such as "Hat:1003".
 * Dic fills that dictionary on its first call and returns the same instance on every call. It
 * picks Chinese or English description text from the language in the setting asset read through
 * IScriptableObjectReader. Lis and Tem both call Dic before reading, so no caller has to
 * initialise anything first. Lis returns every entry whose key begins with the given colon-joined
 * segments; Tem returns the single entry whose key equals them, or null. Every caller receives the
 * same template objects, so changing a field on a returned template changes it for every later
 * lookup.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TORVILOR;

/// <summary>
/// One record per wearable item, holding only public fields with no logic of their own. In the
/// shown code, instances are created only inside Dic. They are handed out by reference from Dic,
/// Lis and Tem, so all callers share one object per key.
/// </summary>
public class DressUpTemplate
{
	/// <summary>
	/// Also the dictionary key: Dic adds each template under t.key, so the two match only at
	/// insertion. Reassigning key later does not move the entry in msData. Every shown key is
	/// "Category:Number", with Category one of Collar, Cloth, Glass or Hat and Number from 1001 to
	/// 1012. Lis and Tem rebuild keys by joining their arguments with ':', so that separator is
	/// what lets callers pass the category and number as separate arguments.
	/// </summary>
	public string key;

	/// <summary>
	/// Every shown entry uses "Icon_" plus the category resource word plus a two-digit suffix. That
	/// suffix is the same one PrefabName ends with; for example Collar:1001 uses Icon_Collar_06 and
	/// CH_Collar_06. The suffix does not follow the key number, so the mapping has to be read from
	/// each entry.
	/// </summary>
	public string Icon;

	/// <summary>
	/// In the shown entries this is "GiftBox_02" except for the 1009, 1011 and 1012 entries of each
	/// category. Those use GiftBox_04, GiftBox_03 and GiftBox_01, the same three values in all four
	/// categories.
	/// </summary>
	public string UnopenIcon; //没有开启的时候的图片资源

	/// <summary>
	/// Entries 1001 to 1008 of every category set this to "GiftBox_02", the same value as
	/// UnopenIcon. Entries 1009, 1010, 1011 and 1012 use Icon_dog_04, Icon_dog_02, Icon_dog_03 and
	/// Icon_dog_01 respectively. That mapping repeats identically for collars, clothes, glasses and
	/// hats.
	/// </summary>
	public string DogIcon; //没解锁前的狗狗的图片

	/// <summary>
	/// Always "CH_" plus the category resource word plus the same two-digit suffix as Icon. For
	/// example Glass:1001 pairs CH_Glasses_12 with Icon_Glasses_12 and LocationName "_12".
	/// </summary>
	public string PrefabName;

	/// <summary>
	/// Only Cloth entries set a non-empty value, "PFX" followed by the same two digits as their
	/// Clothes icon and prefab. For example Cloth:1001 uses CH_Clothes_03 with PFX03. Collar, Glass
	/// and Hat entries assign string.Empty rather than leaving the field null.
	/// </summary>
	public string DressEeffect; //衣服上面的特效名称,如果该属性为空则表示没有特效

	/// <summary>
	/// Dic sets 0 for every Hat key, 1 for every Glass key, 2 for every Collar key and 3 for every
	/// Cloth key. The key prefix and this number are written separately in each entry, so a new
	/// entry has to keep them consistent by hand.
	/// </summary>
	public int DressType; // 0帽子 1眼镜 2项圈 3衣服

	/// <summary>
	/// Collar, Glass and Hat entries set this to "_" plus the two-digit suffix of their Icon and
	/// PrefabName. For example Hat:1003 uses Icon_Hat_10 and "_10". Every Cloth entry leaves it as
	/// string.Empty.
	/// </summary>
	public string LocationName; //挂件挂放在哪个部位-->(名称的位置)

	/// <summary>
	/// Entries 1001 to 1008 share one fixed text in both language branches. Only entries 1009 to
	/// 1012 get language-specific text, and that text is the only thing that differs between the
	/// two branches of Dic.
	/// </summary>
	public string Description;

	/// <summary>
	/// True for entries 1001 to 1008 of every category and false for 1009 to 1012. The false group
	/// is also the only group with a non-GiftBox DogIcon.
	/// </summary>
	public bool IsOpened; //是否开通

	/// <summary>
	/// False for 1001, 1002 and 1009 to 1012 of every category; true for 1003 to 1008.
	/// </summary>
	public bool IsLock; //是否显示锁

	/// <summary>
	/// True only for entries 1003 to 1007 of each category. Those are all locked and opened, so no
	/// shown entry is both free-obtainable and unopened.
	/// </summary>
	public bool IsGetByGetFree;  //是否能够 被免费获取

	/// <summary>
	/// True only for entries 1003 to 1005 of each category. Every gift entry is therefore also
	/// free-obtainable, locked and opened.
	/// </summary>
	public bool IsGetByGift;  //是否能够通过领取--》狗赠送来获得


	/// <summary>
	/// The one shared store of all templates. It is static and protected, so derived classes see
	/// the same instance. Dic fills it and then returns it directly. A caller that adds, removes or
	/// replaces entries through that reference changes what Lis and Tem find afterwards.
	/// </summary>
	protected static Dictionary<string, DressUpTemplate> msData = new Dictionary<string, DressUpTemplate>();
	/// <summary>
	/// Once set, Dic never refills msData for the rest of the process. A language change after the
	/// first call therefore leaves the already-chosen descriptions in place.
	/// </summary>
	protected static bool msIsInit = false;
	/// <summary>
	/// Returns every template whose key starts with the given segments, where each argument is one
	/// whole colon-separated segment. For example Lis("Collar") yields the 12 collar entries, while
	/// Lis("Collar", 1003) yields only Collar:1003. Calling it with no arguments returns all 48
	/// entries. Each call builds a new list, but the items are the shared cached templates.
	/// </summary>
	public static List<DressUpTemplate> Lis(params object[] keys)
	{
		// Guarantees msData is filled before the scan. The return value is ignored because the
		// method reads msData directly.
		Dic();

		// Starts empty, so if keys holds no elements the prefix stays empty and the check in the
		// loop matches every entry.
		string keyString = string.Empty;
		foreach (object o in keys)
		{
			// Each segment gets a trailing ':'; for example ("Glass", 1004) becomes "Glass:1004:".
			// Arguments are converted with ToString, so an int and its string form give the same
			// prefix. A null element makes this ToString call throw NullReferenceException.
			keyString += o.ToString() + ":";
		}

		List<DressUpTemplate> list = new List<DressUpTemplate>();

		// A full scan of all entries, with no index by category, so the cost grows with the size
		// of the catalog.
		foreach (KeyValuePair<string, DressUpTemplate> entry in msData)
		{
			// Appending ':' to the key as well makes matching whole-segment. "Hat:" matches
			// "Hat:1001:", but "Ha:" matches nothing. ("Hat", 100) builds "Hat:100:", which does
			// not match "Hat:1001:". An exact full key such as "Hat:1001" still matches, because
			// "Hat:1001:" starts with itself.
			if ((entry.Key.ToString() + ":").StartsWith(keyString))
			{
        // Adds the cached object itself, not a copy, so edits through the returned list reach
        // msData.
        list.Add(entry.Value);
			}
		}
		
		// May be empty when nothing matches; this method never returns null. Items come in the
		// dictionary's enumeration order, which this method does not sort by key.
		return list;
	}
	
	/// <summary>
	/// Fills msData on the first call only and returns the same dictionary on every call. The
	/// language is read once, so all 48 entries come from whichever branch was chosen at that
	/// moment. Lis and Tem call it first, so ordinary lookups need no explicit setup.
	/// </summary>
	public static Dictionary<string, DressUpTemplate> Dic()
	{
		if (!msIsInit)
		{
			// The flag is set before any entry is added. If a later step throws, such as the
			// language lookup or a duplicate key in Add, every later call skips filling and
			// returns whatever entries were added before the exception.
			msIsInit = true;

            // One variable is reused for every entry. Each block assigns a new instance to t
            // before setting its fields; without that, the field writes would overwrite the object
            // already stored in msData.
            DressUpTemplate t;
            // The enum value's name is lower-cased and compared with "chinese". Only that value
            // selects this branch; every other language value, whatever its name, takes the else
            // branch. Both branches add the same 48 keys with the same fields apart from the 1009
            // to 1012 descriptions.
            if (IScriptableObjectReader<SettingReader, SettingAsset>.ScriptableObject.Language.ToString().ToLower() == "chinese")
            {

                #region  项圈
                // First of the eight opened collar entries, added in key order from 1001 to 1012
                // before the cloth, glass and hat groups. Collar:1001 and Collar:1002 are opened,
                // unlocked, and neither free nor gift items.
                t = new DressUpTemplate();
                t.key = "Collar:1001";
                t.Icon = "Icon_Collar_06";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Collar_06";
                t.DressEeffect = string.Empty;
                t.DressType = 2;
                t.LocationName = "_06";
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = false;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                // Dictionary.Add throws ArgumentException if the key is already present. Because
                // msIsInit is already true, a repeated key would leave the catalog partly filled
                // for the rest of the run, so every new key must be unique within its branch.
                msData.Add(t.key, t);

                // Same flags as Collar:1001; only the "_07" suffix in Icon, PrefabName and
                // LocationName differs.
                t = new DressUpTemplate();
                t.key = "Collar:1002";
                t.Icon = "Icon_Collar_07";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Collar_07";
                t.DressEeffect = string.Empty;
                t.DressType = 2;
                t.LocationName = "_07";
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = false;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                msData.Add(t.key, t);

                // Collar:1003 to Collar:1005 form the locked group that is both free-obtainable
                // and obtainable as a gift.
                t = new DressUpTemplate();
                t.key = "Collar:1003";
                t.Icon = "Icon_Collar_12";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Collar_12";
                t.DressEeffect = string.Empty;
                t.DressType = 2;
                t.LocationName = "_12";
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = true;
                t.IsGetByGetFree = true;
                t.IsGetByGift = true;
                // Adding under t.key stores this instance; the next block's new DressUpTemplate
                // keeps it from being overwritten.
                msData.Add(t.key, t);

                // Suffix "_09" here shows that the two-digit suffix does not follow the key
                // number; Collar:1004 maps to Icon_Collar_09.
                t = new DressUpTemplate();
                t.key = "Collar:1004";
                t.Icon = "Icon_Collar_09";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Collar_09";
                t.DressEeffect = string.Empty;
                t.DressType = 2;
                t.LocationName = "_09";
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = true;
                t.IsGetByGetFree = true;
                t.IsGetByGift = true;
                msData.Add(t.key, t);

                // Last collar in the free-and-gift group: locked, opened, IsGetByGetFree and
                // IsGetByGift both true.
                t = new DressUpTemplate();
                t.key = "Collar:1005";
                t.Icon = "Icon_Collar_10";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Collar_10";
                t.DressEeffect = string.Empty;
                t.DressType = 2;
                t.LocationName = "_10";
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
        t.IsLock= true;
                t.IsGetByGetFree = true;
                t.IsGetByGift = true;
                msData.Add(t.key, t);

                // Collar:1006 and Collar:1007 are locked and free-obtainable but not gift items;
                // only IsGetByGift differs from the group above.
                t = new DressUpTemplate();
                t.key = "Collar:1006";
                t.Icon = "Icon_Collar_08";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Collar_08";
                t.DressEeffect = string.Empty;
                t.DressType = 2;
                t.LocationName = "_08";
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
        t.IsLock= true;
                t.IsGetByGetFree = true;
                t.IsGetByGift = false;
                msData.Add(t.key, t);

                // Second of the free-only locked collars, using suffix "_03".
                t = new DressUpTemplate();
                t.key = "Collar:1007";
                t.Icon = "Icon_Collar_03";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Collar_03";
                t.DressEeffect = string.Empty;
                t.DressType = 2;
                t.LocationName = "_03";
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = true;
                t.IsGetByGetFree = true;
                t.IsGetByGift = false;
                msData.Add(t.key, t);

                // Collar:1008 is the one opened, locked entry that is neither free nor a gift
                // item.
                t = new DressUpTemplate();
                t.key = "Collar:1008";
                t.Icon = "Icon_Collar_11";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Collar_11";
                t.DressEeffect = string.Empty;
                t.DressType = 2;
                t.LocationName = "_11";
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = true;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                msData.Add(t.key, t);
                #endregion

                #region 需要完成狗狗的成就才能开启/领取的项圈
                // Collar:1009 to Collar:1012 are the unopened entries: IsOpened false, IsLock
                // false, both acquisition flags false. Each uses its own DogIcon. This one pairs
                // GiftBox_04 with Icon_dog_04, the same pair every category uses for its 1009
                // entry.
                t = new DressUpTemplate();
                t.key = "Collar:1009";
                t.Icon = "Icon_Collar_02";
                t.UnopenIcon = "GiftBox_04";
                t.DogIcon = "Icon_dog_04";
                t.PrefabName = "CH_Collar_02";
                t.DressEeffect = string.Empty;
                t.DressType = 2;
                t.LocationName = "_02";
                // The text embeds a carriage return and line feed, so it spans two lines. The
                // English branch uses a single-line sentence for the same entries.
                t.Description = "只有完成这只小狗的\r\n成就才能获得它哦！";
                t.IsOpened = false;
                t.IsLock = false;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                msData.Add(t.key, t);

                // The 1010 entry of every category pairs UnopenIcon GiftBox_02 with DogIcon
                // Icon_dog_02.
                t = new DressUpTemplate();
                t.key = "Collar:1010";
                t.Icon = "Icon_Collar_05";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "Icon_dog_02";
                t.PrefabName = "CH_Collar_05";
                t.DressEeffect = string.Empty;
                t.DressType = 2;
                t.LocationName = "_05";
                t.Description = "只有完成这只小狗的\r\n成就才能获得它哦！";
                t.IsOpened = false;
                t.IsLock = false;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                msData.Add(t.key, t);

                // The 1011 entry of every category pairs GiftBox_03 with Icon_dog_03.
                t = new DressUpTemplate();
                t.key = "Collar:1011";
                t.Icon = "Icon_Collar_01";
                t.UnopenIcon = "GiftBox_03";
                t.DogIcon = "Icon_dog_03";
                t.PrefabName = "CH_Collar_01";
                t.DressEeffect = string.Empty;
                t.DressType = 2;
                t.LocationName = "_01";
                t.Description = "只有完成这只小狗的\r\n成就才能获得它哦！";
                t.IsOpened = false;
                t.IsLock = false;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                msData.Add(t.key, t);

                // The 1012 entry of every category pairs GiftBox_01 with Icon_dog_01, ending the
                // unopened group.
                t = new DressUpTemplate();
                t.key = "Collar:1012";
                t.Icon = "Icon_Collar_04";
                t.UnopenIcon = "GiftBox_01";
                t.DogIcon = "Icon_dog_01";
                t.PrefabName = "CH_Collar_04";
                t.DressEeffect = string.Empty;
                t.DressType = 2;
                t.LocationName = "_04";
                t.Description = "只有完成这只小狗的\r\n成就才能获得它哦！";
                t.IsOpened = false;
                t.IsLock = false;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                msData.Add(t.key, t);
                #endregion

                #region 衣服
                //衣服
                t = new DressUpTemplate();
                // Cloth entries differ from the other categories in two fields. They set a PFX
                // effect name and leave LocationName empty, while keeping the same flag pattern by
                // key number.
                t.key = "Cloth:1001";
                t.Icon = "Icon_Clothes_03";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Clothes_03";
                // The effect number matches the Clothes suffix: CH_Clothes_03 goes with PFX03.
                t.DressEeffect = "PFX03";
                t.DressType = 3;
                // Empty for every cloth entry; only collars, glasses and hats carry a "_NN"
                // location suffix.
                t.LocationName = string.Empty;
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = false;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                msData.Add(t.key, t);
                // This block follows the previous Add directly; the new instance on this line is
                // still what separates the two entries.
                t = new DressUpTemplate();
                t.key = "Cloth:1002";
                t.Icon = "Icon_Clothes_06";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Clothes_06";
                t.DressEeffect = "PFX06";
                t.DressType = 3;
                t.LocationName = string.Empty;
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = false;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                msData.Add(t.key, t);

                t = new DressUpTemplate();
                // Cloth:1003 to Cloth:1005 are locked, opened, free and gift items, matching the
                // collar pattern for the same numbers.
                t.key = "Cloth:1003";
                t.Icon = "Icon_Clothes_11";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Clothes_11";
                t.DressEeffect = "PFX11";
                t.DressType = 3;
                t.LocationName = string.Empty;
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = true;
                t.IsGetByGetFree = true;
                t.IsGetByGift = true;
                msData.Add(t.key, t);
                t = new DressUpTemplate();
                t.key = "Cloth:1004";
                t.Icon = "Icon_Clothes_08";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Clothes_08";
                t.DressEeffect = "PFX08";
                t.DressType = 3;
                t.LocationName = string.Empty;
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = true;
                t.IsGetByGetFree = true;
                t.IsGetByGift = true;
                msData.Add(t.key, t);
                t = new DressUpTemplate();
                t.key = "Cloth:1005";
                t.Icon = "Icon_Clothes_07";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Clothes_07";
                t.DressEeffect = "PFX07";
                t.DressType = 3;
                t.LocationName = string.Empty;
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = true;
                t.IsGetByGetFree = true;
                t.IsGetByGift = true;
                msData.Add(t.key, t);
                t = new DressUpTemplate();
                // Cloth:1006 and Cloth:1007 are free-only locked items, with effects PFX09 and
                // PFX10.
                t.key = "Cloth:1006";
                t.Icon = "Icon_Clothes_09";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Clothes_09";
                t.DressEeffect = "PFX09";
                t.DressType = 3;
                t.LocationName = string.Empty;
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = true;
                t.IsGetByGetFree = true;
                t.IsGetByGift = false;
                msData.Add(t.key, t);

                t = new DressUpTemplate();
                t.key = "Cloth:1007";
                t.Icon = "Icon_Clothes_10";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Clothes_10";
                t.DressEeffect = "PFX10";
                t.DressType = 3;
                t.LocationName = string.Empty;
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = true;
                t.IsGetByGetFree = true;
                t.IsGetByGift = false;
                msData.Add(t.key, t);

                t = new DressUpTemplate();
                // Cloth:1008 is locked and neither free nor a gift item; its effect PFX12 follows
                // CH_Clothes_12.
                t.key = "Cloth:1008";
                t.Icon = "Icon_Clothes_12";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Clothes_12";
                t.DressEeffect = "PFX12";
                t.DressType = 3;
                t.LocationName = string.Empty;
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = true;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                msData.Add(t.key, t);
                #endregion

                #region 有关衣服,需要完成狗狗的成就才能开启/领取的
                // Unopened cloth group, Cloth:1009 to Cloth:1012. Unlike the other unopened
                // groups, these still carry effect names, PFX02, PFX05, PFX01 and PFX04.
                t = new DressUpTemplate();
                t.key = "Cloth:1009";
                t.Icon = "Icon_Clothes_02";
                t.UnopenIcon = "GiftBox_04";
                t.DogIcon = "Icon_dog_04";
                t.PrefabName = "CH_Clothes_02";
                t.DressEeffect = "PFX02";
                t.DressType = 3;
                t.LocationName = string.Empty;
                // Same two-line text as the other unopened entries in this branch.
                t.Description = "只有完成这只小狗的\r\n成就才能获得它哦！";
                t.IsOpened = false;
                t.IsLock = false;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                msData.Add(t.key, t);
                t = new DressUpTemplate();
                t.key = "Cloth:1010";
                t.Icon = "Icon_Clothes_05";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "Icon_dog_02";
                t.PrefabName = "CH_Clothes_05";
                t.DressEeffect = "PFX05";
                t.DressType = 3;
                t.LocationName = string.Empty;
                t.Description = "只有完成这只小狗的\r\n成就才能获得它哦！";
                t.IsOpened = false;
                t.IsLock = false;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                msData.Add(t.key, t);

                t = new DressUpTemplate();
                t.key = "Cloth:1011";
                t.Icon = "Icon_Clothes_01";
                t.UnopenIcon = "GiftBox_03";
                t.DogIcon = "Icon_dog_03";
                t.PrefabName = "CH_Clothes_01";
                t.DressEeffect = "PFX01";
                t.DressType = 3;
                t.LocationName = string.Empty;
                t.Description = "只有完成这只小狗的\r\n成就才能获得它哦！";
                t.IsOpened = false;
                t.IsLock = false;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                msData.Add(t.key, t);
                // Last unopened cloth entry: GiftBox_01 with Icon_dog_01, effect PFX04.
                t = new DressUpTemplate();
                t.key = "Cloth:1012";
                t.Icon = "Icon_Clothes_04";
                t.UnopenIcon = "GiftBox_01";
                t.DogIcon = "Icon_dog_01";
                t.PrefabName = "CH_Clothes_04";
                t.DressEeffect = "PFX04";
                t.DressType = 3;
                t.LocationName = string.Empty;
                t.Description = "只有完成这只小狗的\r\n成就才能获得它哦！";
                t.IsOpened = false;
                t.IsLock = false;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                msData.Add(t.key, t);
                #endregion

                #region 眼镜
                // Glass entries use DressType 1, no effect, and a LocationName equal to the icon
                // suffix; Glass:1001 uses "_12".
                t = new DressUpTemplate();
                t.key = "Glass:1001";
                t.Icon = "Icon_Glasses_12";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Glasses_12";
                t.DressEeffect = string.Empty;
                t.DressType = 1;
                t.LocationName = "_12";
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = false;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                msData.Add(t.key, t);
                t = new DressUpTemplate();
                t.key = "Glass:1002";
                t.Icon = "Icon_Glasses_11";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Glasses_11";
                t.DressEeffect = string.Empty;
                t.DressType = 1;
                t.LocationName = "_11";
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = false;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                msData.Add(t.key, t);

                t = new DressUpTemplate();
                // Glass:1003 to Glass:1005 are the locked free-and-gift group, with suffixes
                // "_06", "_01" and "_05".
                t.key = "Glass:1003";
                t.Icon = "Icon_Glasses_06";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Glasses_06";
                t.DressEeffect = string.Empty;
                t.DressType = 1;
                t.LocationName = "_06";
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = true;
                t.IsGetByGetFree = true;
                t.IsGetByGift = true;
                msData.Add(t.key, t);
                t = new DressUpTemplate();
                t.key = "Glass:1004";
                t.Icon = "Icon_Glasses_01";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Glasses_01";
                t.DressEeffect = string.Empty;
                t.DressType = 1;
                t.LocationName = "_01";
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = true;
                t.IsGetByGetFree = true;
                t.IsGetByGift = true;
                msData.Add(t.key, t);
                t = new DressUpTemplate();
                t.key = "Glass:1005";
                t.Icon = "Icon_Glasses_05";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Glasses_05";
                t.DressEeffect = string.Empty;
                t.DressType = 1;
                t.LocationName = "_05";
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = true;
                t.IsGetByGetFree = true;
                t.IsGetByGift = true;
                msData.Add(t.key, t);
                t = new DressUpTemplate();
                // Glass:1006 and Glass:1007 are free-only and locked.
                t.key = "Glass:1006";
                t.Icon = "Icon_Glasses_02";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Glasses_02";
                t.DressEeffect = string.Empty;
                t.DressType = 1;
                t.LocationName = "_02";
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = true;
                t.IsGetByGetFree = true;
                t.IsGetByGift = false;
                msData.Add(t.key, t);
                t = new DressUpTemplate();
                t.key = "Glass:1007";
                t.Icon = "Icon_Glasses_09";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Glasses_09";
                t.DressEeffect = string.Empty;
                t.DressType = 1;
                t.LocationName = "_09";
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = true;
                t.IsGetByGetFree = true;
                t.IsGetByGift = false;
                msData.Add(t.key, t);
                t = new DressUpTemplate();
                // Glass:1008 is locked with both acquisition flags false.
                t.key = "Glass:1008";
                t.Icon = "Icon_Glasses_08";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Glasses_08";
                t.DressEeffect = string.Empty;
                t.DressType = 1;
                t.LocationName = "_08";
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = true;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                msData.Add(t.key, t);
                #endregion

                #region  有关眼镜,需要完成狗狗的成就才能解锁/领取的
                t = new DressUpTemplate();
                // Unopened glasses start here with the same GiftBox_04 and Icon_dog_04 pair as the
                // other 1009 entries.
                t.key = "Glass:1009";
                t.Icon = "Icon_Glasses_07";
                t.UnopenIcon = "GiftBox_04";
                t.DogIcon = "Icon_dog_04";
                t.PrefabName = "CH_Glasses_07";
                t.DressEeffect = string.Empty;
                t.DressType = 1;
                t.LocationName = "_07";
                t.Description = "只有完成这只小狗的\r\n成就才能获得它哦！";
                t.IsOpened = false;
                t.IsLock = false;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                msData.Add(t.key, t);
                t = new DressUpTemplate();
                t.key = "Glass:1010";
                t.Icon = "Icon_Glasses_03";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "Icon_dog_02";
                t.PrefabName = "CH_Glasses_03";
                t.DressEeffect = string.Empty;
                t.DressType = 1;
                t.LocationName = "_03";
                t.Description = "只有完成这只小狗的\r\n成就才能获得它哦！";
                t.IsOpened = false;
                t.IsLock = false;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                msData.Add(t.key, t);
                t = new DressUpTemplate();
                t.key = "Glass:1011";
                t.Icon = "Icon_Glasses_04";
                t.UnopenIcon = "GiftBox_03";
                t.DogIcon = "Icon_dog_03";
                t.PrefabName = "CH_Glasses_04";
                t.DressEeffect = string.Empty;
                t.DressType = 1;
                t.LocationName = "_04";
                t.Description = "只有完成这只小狗的\r\n成就才能获得它哦！";
                t.IsOpened = false;
                t.IsLock = false;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                msData.Add(t.key, t);
                t = new DressUpTemplate();
                // Glass:1012 uses suffix "_10" with GiftBox_01 and Icon_dog_01, ending the glass
                // entries of this branch.
                t.key = "Glass:1012";
                t.Icon = "Icon_Glasses_10";
                t.UnopenIcon = "GiftBox_01";
                t.DogIcon = "Icon_dog_01";
                t.PrefabName = "CH_Glasses_10";
                t.DressEeffect = string.Empty;
                t.DressType = 1;
                t.LocationName = "_10";
                t.Description = "只有完成这只小狗的\r\n成就才能获得它哦！";
                t.IsOpened = false;
                t.IsLock = false;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                msData.Add(t.key, t);
                #endregion

                #region 帽子
                //帽子
                t = new DressUpTemplate();
                // Hat entries use DressType 0, no effect, and a "_NN" LocationName. They are the
                // last category added in each branch.
                t.key = "Hat:1001";
                t.Icon = "Icon_Hat_11";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Hat_11";
                t.DressEeffect = string.Empty;
                t.DressType = 0;
                t.LocationName = "_11";
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = false;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                msData.Add(t.key, t);
                t = new DressUpTemplate();
                t.key = "Hat:1002";
                t.Icon = "Icon_Hat_12";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Hat_12";
                t.DressEeffect = string.Empty;
                t.DressType = 0;
                t.LocationName = "_12";
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = false;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                msData.Add(t.key, t);
                t = new DressUpTemplate();
                // Hat:1003 to Hat:1005 form the locked free-and-gift group, with suffixes "_10",
                // "_04" and "_07".
                t.key = "Hat:1003";
                t.Icon = "Icon_Hat_10";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Hat_10";
                t.DressEeffect = string.Empty;
                t.DressType = 0;
                t.LocationName = "_10";
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = true;
                t.IsGetByGetFree = true;
                t.IsGetByGift = true;
                msData.Add(t.key, t);

                t = new DressUpTemplate();
                t.key = "Hat:1004";
                t.Icon = "Icon_Hat_04";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Hat_04";
                t.DressEeffect = string.Empty;
                t.DressType = 0;
                t.LocationName = "_04";
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = true;
                t.IsGetByGetFree = true;
                t.IsGetByGift = true;
                msData.Add(t.key, t);
                t = new DressUpTemplate();
                t.key = "Hat:1005";
                t.Icon = "Icon_Hat_07";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Hat_07";
                t.DressEeffect = string.Empty;
                t.DressType = 0;
                t.LocationName = "_07";
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = true;
                t.IsGetByGetFree = true;
                t.IsGetByGift = true;
                msData.Add(t.key, t);

                t = new DressUpTemplate();
                // Hat:1006 and Hat:1007 are free-only and locked.
                t.key = "Hat:1006";
                t.Icon = "Icon_Hat_08";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Hat_08";
                t.DressEeffect = string.Empty;
                t.DressType = 0;
                t.LocationName = "_08";
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = true;
                t.IsGetByGetFree = true;
                t.IsGetByGift = false;
                msData.Add(t.key, t);

                t = new DressUpTemplate();
                t.key = "Hat:1007";
                t.Icon = "Icon_Hat_09";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Hat_09";
                t.DressEeffect = string.Empty;
                t.DressType = 0;
                t.LocationName = "_09";
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = true;
                t.IsGetByGetFree = true;
                t.IsGetByGift = false;
                msData.Add(t.key, t);

                t = new DressUpTemplate();
                // Hat:1008 is locked and neither free nor a gift item, with suffix "_06".
                t.key = "Hat:1008";
                t.Icon = "Icon_Hat_06";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Hat_06";
                t.DressEeffect = string.Empty;
                t.DressType = 0;
                t.LocationName = "_06";
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = true;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                msData.Add(t.key, t);
                #endregion

                #region 有关帽子,需要完成狗狗的成就才能开启/领取的
                t = new DressUpTemplate();
                // Unopened hats begin: IsOpened false and the Icon_dog_04 portrait.
                t.key = "Hat:1009";
                t.Icon = "Icon_Hat_02";
                t.UnopenIcon = "GiftBox_04";
                t.DogIcon = "Icon_dog_04";
                t.PrefabName = "CH_Hat_02";
                t.DressEeffect = string.Empty;
                t.DressType = 0;
                t.LocationName = "_02";
                t.Description = "只有完成这只小狗的\r\n成就才能获得它哦！";
                t.IsOpened = false;
                t.IsLock = false;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                msData.Add(t.key, t);

                t = new DressUpTemplate();
                t.key = "Hat:1010";
                t.Icon = "Icon_Hat_03";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "Icon_dog_02";
                t.PrefabName = "CH_Hat_03";
                t.DressEeffect = string.Empty;
                t.DressType = 0;
                t.LocationName = "_03";
                t.Description = "只有完成这只小狗的\r\n成就才能获得它哦！";
                t.IsOpened = false;
                t.IsLock = false;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                msData.Add(t.key, t);

                t = new DressUpTemplate();
                t.key = "Hat:1011";
                t.Icon = "Icon_Hat_01";
                t.UnopenIcon = "GiftBox_03";
                t.DogIcon = "Icon_dog_03";
                t.PrefabName = "CH_Hat_01";
                t.DressEeffect = string.Empty;
                t.DressType = 0;
                t.LocationName = "_01";
                t.Description = "只有完成这只小狗的\r\n成就才能获得它哦！";
                t.IsOpened = false;
                t.IsLock = false;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                msData.Add(t.key, t);
                t = new DressUpTemplate();
                // Final entry of this branch; after it msData holds 48 templates, 12 per category.
                t.key = "Hat:1012";
                t.Icon = "Icon_Hat_05";
                t.UnopenIcon = "GiftBox_01";
                t.DogIcon = "Icon_dog_01";
                t.PrefabName = "CH_Hat_05";
                t.DressEeffect = string.Empty;
                t.DressType = 0;
                t.LocationName = "_05";
                t.Description = "只有完成这只小狗的\r\n成就才能获得它哦！";
                t.IsOpened = false;
                t.IsLock = false;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                msData.Add(t.key, t);
                #endregion

            }
            else
            {
                #region  项圈
                // Used for every language value except the one matched above. It adds the same
                // keys with identical field values; only the Description of entries 1009 to 1012
                // differs. Any change to an entry must be made in both branches, or the catalog
                // will differ by language.
                t = new DressUpTemplate();
                t.key = "Collar:1001";
                t.Icon = "Icon_Collar_06";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Collar_06";
                t.DressEeffect = string.Empty;
                t.DressType = 2;
                t.LocationName = "_06";
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = false;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                msData.Add(t.key, t);

                t = new DressUpTemplate();
                t.key = "Collar:1002";
                t.Icon = "Icon_Collar_07";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Collar_07";
                t.DressEeffect = string.Empty;
                t.DressType = 2;
                t.LocationName = "_07";
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = false;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                msData.Add(t.key, t);

                t = new DressUpTemplate();
                t.key = "Collar:1003";
                t.Icon = "Icon_Collar_12";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Collar_12";
                t.DressEeffect = string.Empty;
                t.DressType = 2;
                t.LocationName = "_12";
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = true;
                t.IsGetByGetFree = true;
                t.IsGetByGift = true;
                msData.Add(t.key, t);

                t = new DressUpTemplate();
                t.key = "Collar:1004";
                t.Icon = "Icon_Collar_09";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Collar_09";
                t.DressEeffect = string.Empty;
                t.DressType = 2;
                t.LocationName = "_09";
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = true;
                t.IsGetByGetFree = true;
                t.IsGetByGift = true;
                msData.Add(t.key, t);

                t = new DressUpTemplate();
                t.key = "Collar:1005";
                t.Icon = "Icon_Collar_10";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Collar_10";
                t.DressEeffect = string.Empty;
                t.DressType = 2;
                t.LocationName = "_10";
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = true;
                t.IsGetByGetFree = true;
                t.IsGetByGift = true;
                msData.Add(t.key, t);

                t = new DressUpTemplate();
                t.key = "Collar:1006";
                t.Icon = "Icon_Collar_08";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Collar_08";
                t.DressEeffect = string.Empty;
                t.DressType = 2;
                t.LocationName = "_08";
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = true;
                t.IsGetByGetFree = true;
                t.IsGetByGift = false;
                msData.Add(t.key, t);

                t = new DressUpTemplate();
                t.key = "Collar:1007";
                t.Icon = "Icon_Collar_03";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Collar_03";
                t.DressEeffect = string.Empty;
                t.DressType = 2;
                t.LocationName = "_03";
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = true;
                t.IsGetByGetFree = true;
                t.IsGetByGift = false;
                msData.Add(t.key, t);

                t = new DressUpTemplate();
                t.key = "Collar:1008";
                t.Icon = "Icon_Collar_11";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Collar_11";
                t.DressEeffect = string.Empty;
                t.DressType = 2;
                t.LocationName = "_11";
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = true;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                msData.Add(t.key, t);
                #endregion

                #region 需要完成狗狗的成就才能开启/领取的项圈
                t = new DressUpTemplate();
                t.key = "Collar:1009";
                t.Icon = "Icon_Collar_02";
                t.UnopenIcon = "GiftBox_04";
                t.DogIcon = "Icon_dog_04";
                t.PrefabName = "CH_Collar_02";
                t.DressEeffect = string.Empty;
                t.DressType = 2;
                t.LocationName = "_02";
                // Single-line English text, in place of the two-line text that the same entry
                // carries in the other branch.
                t.Description = "You will get the gift when you complete the achievements.";
                t.IsOpened = false;
                t.IsLock = false;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                msData.Add(t.key, t);

                t = new DressUpTemplate();
                t.key = "Collar:1010";
                t.Icon = "Icon_Collar_05";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "Icon_dog_02";
                t.PrefabName = "CH_Collar_05";
                t.DressEeffect = string.Empty;
                t.DressType = 2;
                t.LocationName = "_05";
                t.Description = "You will get the gift when you complete the achievements.";
                t.IsOpened = false;
                t.IsLock = false;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                msData.Add(t.key, t);

                t = new DressUpTemplate();
                t.key = "Collar:1011";
                t.Icon = "Icon_Collar_01";
                t.UnopenIcon = "GiftBox_03";
                t.DogIcon = "Icon_dog_03";
                t.PrefabName = "CH_Collar_01";
                t.DressEeffect = string.Empty;
                t.DressType = 2;
                t.LocationName = "_01";
                t.Description = "You will get the gift when you complete the achievements.";
                t.IsOpened = false;
                t.IsLock = false;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                msData.Add(t.key, t);

                t = new DressUpTemplate();
                t.key = "Collar:1012";
                t.Icon = "Icon_Collar_04";
                t.UnopenIcon = "GiftBox_01";
                t.DogIcon = "Icon_dog_01";
                t.PrefabName = "CH_Collar_04";
                t.DressEeffect = string.Empty;
                t.DressType = 2;
                t.LocationName = "_04";
                t.Description = "You will get the gift when you complete the achievements.";
                t.IsOpened = false;
                t.IsLock = false;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                msData.Add(t.key, t);
                #endregion

                #region 衣服
                //衣服
                t = new DressUpTemplate();
                // Cloth entries of this branch, again with PFX effects and empty LocationName,
                // identical to the other branch's cloth data.
                t.key = "Cloth:1001";
                t.Icon = "Icon_Clothes_03";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Clothes_03";
                t.DressEeffect = "PFX03";
                t.DressType = 3;
                t.LocationName = string.Empty;
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = false;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                msData.Add(t.key, t);
                t = new DressUpTemplate();
                t.key = "Cloth:1002";
                t.Icon = "Icon_Clothes_06";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Clothes_06";
                t.DressEeffect = "PFX06";
                t.DressType = 3;
                t.LocationName = string.Empty;
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = false;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                msData.Add(t.key, t);

                t = new DressUpTemplate();
                t.key = "Cloth:1003";
                t.Icon = "Icon_Clothes_11";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Clothes_11";
                t.DressEeffect = "PFX11";
                t.DressType = 3;
                t.LocationName = string.Empty;
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = true;
                t.IsGetByGetFree = true;
                t.IsGetByGift = true;
                msData.Add(t.key, t);
                t = new DressUpTemplate();
                t.key = "Cloth:1004";
                t.Icon = "Icon_Clothes_08";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Clothes_08";
                t.DressEeffect = "PFX08";
                t.DressType = 3;
                t.LocationName = string.Empty;
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = true;
                t.IsGetByGetFree = true;
                t.IsGetByGift = true;
                msData.Add(t.key, t);
                t = new DressUpTemplate();
                t.key = "Cloth:1005";
                t.Icon = "Icon_Clothes_07";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Clothes_07";
                t.DressEeffect = "PFX07";
                t.DressType = 3;
                t.LocationName = string.Empty;
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = true;
                t.IsGetByGetFree = true;
                t.IsGetByGift = true;
                msData.Add(t.key, t);
                t = new DressUpTemplate();
                t.key = "Cloth:1006";
                t.Icon = "Icon_Clothes_09";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Clothes_09";
                t.DressEeffect = "PFX09";
                t.DressType = 3;
                t.LocationName = string.Empty;
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = true;
                t.IsGetByGetFree = true;
                t.IsGetByGift = false;
                msData.Add(t.key, t);

                t = new DressUpTemplate();
                t.key = "Cloth:1007";
                t.Icon = "Icon_Clothes_10";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Clothes_10";
                t.DressEeffect = "PFX10";
                t.DressType = 3;
                t.LocationName = string.Empty;
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = true;
                t.IsGetByGetFree = true;
                t.IsGetByGift = false;
                msData.Add(t.key, t);

                t = new DressUpTemplate();
                t.key = "Cloth:1008";
                t.Icon = "Icon_Clothes_12";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Clothes_12";
                t.DressEeffect = "PFX12";
                t.DressType = 3;
                t.LocationName = string.Empty;
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = true;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                msData.Add(t.key, t);
                #endregion

                #region 有关衣服,需要完成狗狗的成就才能开启/领取的
                // Unopened cloth entries here differ from the other branch only in this English
                // description.
                t = new DressUpTemplate();
                t.key = "Cloth:1009";
                t.Icon = "Icon_Clothes_02";
                t.UnopenIcon = "GiftBox_04";
                t.DogIcon = "Icon_dog_04";
                t.PrefabName = "CH_Clothes_02";
                t.DressEeffect = "PFX02";
                t.DressType = 3;
                t.LocationName = string.Empty;
                t.Description = "You will get the gift when you complete the achievements.";
                t.IsOpened = false;
                t.IsLock = false;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                msData.Add(t.key, t);
                t = new DressUpTemplate();
                t.key = "Cloth:1010";
                t.Icon = "Icon_Clothes_05";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "Icon_dog_02";
                t.PrefabName = "CH_Clothes_05";
                t.DressEeffect = "PFX05";
                t.DressType = 3;
                t.LocationName = string.Empty;
                t.Description = "You will get the gift when you complete the achievements.";
                t.IsOpened = false;
                t.IsLock = false;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                msData.Add(t.key, t);

                t = new DressUpTemplate();
                t.key = "Cloth:1011";
                t.Icon = "Icon_Clothes_01";
                t.UnopenIcon = "GiftBox_03";
                t.DogIcon = "Icon_dog_03";
                t.PrefabName = "CH_Clothes_01";
                t.DressEeffect = "PFX01";
                t.DressType = 3;
                t.LocationName = string.Empty;
                t.Description = "You will get the gift when you complete the achievements.";
                t.IsOpened = false;
                t.IsLock = false;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                msData.Add(t.key, t);
                t = new DressUpTemplate();
                t.key = "Cloth:1012";
                t.Icon = "Icon_Clothes_04";
                t.UnopenIcon = "GiftBox_01";
                t.DogIcon = "Icon_dog_01";
                t.PrefabName = "CH_Clothes_04";
                t.DressEeffect = "PFX04";
                t.DressType = 3;
                t.LocationName = string.Empty;
                t.Description = "You will get the gift when you complete the achievements.";
                t.IsOpened = false;
                t.IsLock = false;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                msData.Add(t.key, t);
                #endregion

                #region 眼镜
                // Glass entries of this branch, matching the other branch field for field.
                t = new DressUpTemplate();
                t.key = "Glass:1001";
                t.Icon = "Icon_Glasses_12";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Glasses_12";
                t.DressEeffect = string.Empty;
                t.DressType = 1;
                t.LocationName = "_12";
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = false;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                msData.Add(t.key, t);
                t = new DressUpTemplate();
                t.key = "Glass:1002";
                t.Icon = "Icon_Glasses_11";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Glasses_11";
                t.DressEeffect = string.Empty;
                t.DressType = 1;
                t.LocationName = "_11";
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = false;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                msData.Add(t.key, t);

                t = new DressUpTemplate();
                t.key = "Glass:1003";
                t.Icon = "Icon_Glasses_06";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Glasses_06";
                t.DressEeffect = string.Empty;
                t.DressType = 1;
                t.LocationName = "_06";
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = true;
                t.IsGetByGetFree = true;
                t.IsGetByGift = true;
                msData.Add(t.key, t);
                t = new DressUpTemplate();
                t.key = "Glass:1004";
                t.Icon = "Icon_Glasses_01";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Glasses_01";
                t.DressEeffect = string.Empty;
                t.DressType = 1;
                t.LocationName = "_01";
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = true;
                t.IsGetByGetFree = true;
                t.IsGetByGift = true;
                msData.Add(t.key, t);
                t = new DressUpTemplate();
                t.key = "Glass:1005";
                t.Icon = "Icon_Glasses_05";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Glasses_05";
                t.DressEeffect = string.Empty;
                t.DressType = 1;
                t.LocationName = "_05";
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = true;
                t.IsGetByGetFree = true;
                t.IsGetByGift = true;
                msData.Add(t.key, t);
                t = new DressUpTemplate();
                t.key = "Glass:1006";
                t.Icon = "Icon_Glasses_02";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Glasses_02";
                t.DressEeffect = string.Empty;
                t.DressType = 1;
                t.LocationName = "_02";
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = true;
                t.IsGetByGetFree = true;
                t.IsGetByGift = false;
                msData.Add(t.key, t);
                t = new DressUpTemplate();
                t.key = "Glass:1007";
                t.Icon = "Icon_Glasses_09";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Glasses_09";
                t.DressEeffect = string.Empty;
                t.DressType = 1;
                t.LocationName = "_09";
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = true;
                t.IsGetByGetFree = true;
                t.IsGetByGift = false;
                msData.Add(t.key, t);
                t = new DressUpTemplate();
                t.key = "Glass:1008";
                t.Icon = "Icon_Glasses_08";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Glasses_08";
                t.DressEeffect = string.Empty;
                t.DressType = 1;
                t.LocationName = "_08";
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = true;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                msData.Add(t.key, t);
                #endregion

                #region  有关眼镜,需要完成狗狗的成就才能解锁/领取的
                // Unopened glasses with the English description; the icon pairs follow the same
                // 1009 to 1012 mapping.
                t = new DressUpTemplate();
                t.key = "Glass:1009";
                t.Icon = "Icon_Glasses_07";
                t.UnopenIcon = "GiftBox_04";
                t.DogIcon = "Icon_dog_04";
                t.PrefabName = "CH_Glasses_07";
                t.DressEeffect = string.Empty;
                t.DressType = 1;
                t.LocationName = "_07";
                t.Description = "You will get the gift when you complete the achievements.";
                t.IsOpened = false;
                t.IsLock = false;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                msData.Add(t.key, t);
                t = new DressUpTemplate();
                t.key = "Glass:1010";
                t.Icon = "Icon_Glasses_03";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "Icon_dog_02";
                t.PrefabName = "CH_Glasses_03";
                t.DressEeffect = string.Empty;
                t.DressType = 1;
                t.LocationName = "_03";
                t.Description = "You will get the gift when you complete the achievements.";
                t.IsOpened = false;
                t.IsLock = false;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                msData.Add(t.key, t);
                t = new DressUpTemplate();
                t.key = "Glass:1011";
                t.Icon = "Icon_Glasses_04";
                t.UnopenIcon = "GiftBox_03";
                t.DogIcon = "Icon_dog_03";
                t.PrefabName = "CH_Glasses_04";
                t.DressEeffect = string.Empty;
                t.DressType = 1;
                t.LocationName = "_04";
                t.Description = "You will get the gift when you complete the achievements.";
                t.IsOpened = false;
                t.IsLock = false;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                msData.Add(t.key, t);
                t = new DressUpTemplate();
                t.key = "Glass:1012";
                t.Icon = "Icon_Glasses_10";
                t.UnopenIcon = "GiftBox_01";
                t.DogIcon = "Icon_dog_01";
                t.PrefabName = "CH_Glasses_10";
                t.DressEeffect = string.Empty;
                t.DressType = 1;
                t.LocationName = "_10";
                t.Description = "You will get the gift when you complete the achievements.";
                t.IsOpened = false;
                t.IsLock = false;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                msData.Add(t.key, t);
                #endregion

                #region 帽子
                //帽子
                t = new DressUpTemplate();
                // Hat entries of this branch; the opened group again runs from 1001 to 1008.
                t.key = "Hat:1001";
                t.Icon = "Icon_Hat_11";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Hat_11";
                t.DressEeffect = string.Empty;
                t.DressType = 0;
                t.LocationName = "_11";
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = false;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                msData.Add(t.key, t);
                t = new DressUpTemplate();
                t.key = "Hat:1002";
                t.Icon = "Icon_Hat_12";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Hat_12";
                t.DressEeffect = string.Empty;
                t.DressType = 0;
                t.LocationName = "_12";
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = false;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                msData.Add(t.key, t);
                t = new DressUpTemplate();
                t.key = "Hat:1003";
                t.Icon = "Icon_Hat_10";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Hat_10";
                t.DressEeffect = string.Empty;
                t.DressType = 0;
                t.LocationName = "_10";
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = true;
                t.IsGetByGetFree = true;
                t.IsGetByGift = true;
                msData.Add(t.key, t);

                t = new DressUpTemplate();
                t.key = "Hat:1004";
                t.Icon = "Icon_Hat_04";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Hat_04";
                t.DressEeffect = string.Empty;
                t.DressType = 0;
                t.LocationName = "_04";
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = true;
                t.IsGetByGetFree = true;
                t.IsGetByGift = true;
                msData.Add(t.key, t);
                t = new DressUpTemplate();
                t.key = "Hat:1005";
                t.Icon = "Icon_Hat_07";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Hat_07";
                t.DressEeffect = string.Empty;
                t.DressType = 0;
                t.LocationName = "_07";
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = true;
                t.IsGetByGetFree = true;
                t.IsGetByGift = true;
                msData.Add(t.key, t);

                t = new DressUpTemplate();
                t.key = "Hat:1006";
                t.Icon = "Icon_Hat_08";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Hat_08";
                t.DressEeffect = string.Empty;
                t.DressType = 0;
                t.LocationName = "_08";
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = true;
                t.IsGetByGetFree = true;
                t.IsGetByGift = false;
                msData.Add(t.key, t);

                t = new DressUpTemplate();
                t.key = "Hat:1007";
                t.Icon = "Icon_Hat_09";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Hat_09";
                t.DressEeffect = string.Empty;
                t.DressType = 0;
                t.LocationName = "_09";
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = true;
                t.IsGetByGetFree = true;
                t.IsGetByGift = false;
                msData.Add(t.key, t);

                t = new DressUpTemplate();
                t.key = "Hat:1008";
                t.Icon = "Icon_Hat_06";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "GiftBox_02";
                t.PrefabName = "CH_Hat_06";
                t.DressEeffect = string.Empty;
                t.DressType = 0;
                t.LocationName = "_06";
                t.Description = "Description～～～～～～";
                t.IsOpened = true;
                t.IsLock = true;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                msData.Add(t.key, t);
                #endregion

                #region 有关帽子,需要完成狗狗的成就才能开启/领取的
                // Unopened hats with English text, the last group added in this branch.
                t = new DressUpTemplate();
                t.key = "Hat:1009";
                t.Icon = "Icon_Hat_02";
                t.UnopenIcon = "GiftBox_04";
                t.DogIcon = "Icon_dog_04";
                t.PrefabName = "CH_Hat_02";
                t.DressEeffect = string.Empty;
                t.DressType = 0;
                t.LocationName = "_02";
                t.Description = "You will get the gift when you complete the achievements.";
                t.IsOpened = false;
                t.IsLock = false;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                msData.Add(t.key, t);

                t = new DressUpTemplate();
                t.key = "Hat:1010";
                t.Icon = "Icon_Hat_03";
                t.UnopenIcon = "GiftBox_02";
                t.DogIcon = "Icon_dog_02";
                t.PrefabName = "CH_Hat_03";
                t.DressEeffect = string.Empty;
                t.DressType = 0;
                t.LocationName = "_03";
                t.Description = "You will get the gift when you complete the achievements.";
                t.IsOpened = false;
                t.IsLock = false;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                msData.Add(t.key, t);

                t = new DressUpTemplate();
                t.key = "Hat:1011";
                t.Icon = "Icon_Hat_01";
                t.UnopenIcon = "GiftBox_03";
                t.DogIcon = "Icon_dog_03";
                t.PrefabName = "CH_Hat_01";
                t.DressEeffect = string.Empty;
                t.DressType = 0;
                t.LocationName = "_01";
                t.Description = "You will get the gift when you complete the achievements.";
                t.IsOpened = false;
                t.IsLock = false;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                msData.Add(t.key, t);
                t = new DressUpTemplate();
                t.key = "Hat:1012";
                t.Icon = "Icon_Hat_05";
                t.UnopenIcon = "GiftBox_01";
                t.DogIcon = "Icon_dog_01";
                t.PrefabName = "CH_Hat_05";
                t.DressEeffect = string.Empty;
                t.DressType = 0;
                t.LocationName = "_05";
                t.Description = "You will get the gift when you complete the achievements.";
                t.IsOpened = false;
                t.IsLock = false;
                t.IsGetByGetFree = false;
                t.IsGetByGift = false;
                // After this Add the catalog again holds 48 entries, the same key set as the other
                // branch.
                msData.Add(t.key, t);
                #endregion
            }
		}
		
		// Returns the live dictionary, not a copy, on both the first and later calls.
		return msData;
	}
	
	/// <summary>
	/// Returns the one template whose key equals the arguments joined with ':', or null if there is
	/// none. For example Tem("Cloth", 1009) and Tem("Cloth:1009") both find Cloth:1009. Unlike Lis,
	/// a partial key such as Tem("Cloth") finds nothing and returns null.
	/// </summary>
	public static DressUpTemplate Tem(params object[] keys)
	{
		// Ensures msData is filled before the lookup.
		Dic();
		
		// keys[0] is read unconditionally. Calling with no arguments throws
		// IndexOutOfRangeException, and a null first argument throws NullReferenceException.
		StringBuilder builder = new StringBuilder(keys[0].ToString());
		if (keys.Length > 1)
		{
			// Each further argument is appended after a ':' with no trailing separator; for
			// example ("Hat", 1003) builds "Hat:1003". With a single argument the key is just that
			// argument's text.
			for (int i = 1; i < keys.Length; i++)
			{
				builder.Append(":").Append(keys[i].ToString());
			}
		}
		
		DressUpTemplate result;
		// Exact, case-sensitive key match using the dictionary's default string comparer.
		// "hat:1003" does not find "Hat:1003".
		if(msData.TryGetValue(builder.ToString(), out result))
		{
			// The cached instance itself, so changes made by the caller persist for every later
			// lookup.
			return result;
		}

		// Missing keys give null rather than an exception, so callers must check before using the
		// result.
		return null;
	}
}
