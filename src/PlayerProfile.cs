/*
 * Snapshots player progress from ObscuredPrefs and game helpers into a serializable profile and
 * writes it out as XML. It also restores progress from a JSON tree with the same fields back into
 * local storage. SaveProfile refreshes every field before serializing, so the object's earlier
 * values do not matter. ReadData builds a fresh profile from the node, parses it, then writes it
 * back through the keys and helpers that SaveProfile reads. The small classes at the end are the
 * list item records that both directions use.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Xml.Serialization;
using System.IO;
using System.Text;

/// <summary>
/// XmlSerializer writes only public fields and needs the implicit parameterless constructor that
/// this class keeps.
/// </summary>
[System.Serializable]
public class PlayerProfile {

	public string fbID;
	public int coin;
	public int gem;
	public List<PlayerStage> listDoneStage;
	public List<PlayerHero> heros;
	public List<PlayerGun> guns;
	public bool isTut;
	public bool isFb;
	public int totalCoin;
	public int totalScore;
	public int totalKill;
	public int loginDays;
	public List<PlayerAchievement> listAchievement;
	public List<PlayerAbility> abilities;
	public int heroIndex;
	public int gunIndex;
	public string adsTime;
	public int stamina;
	public int staminaBonus;
	public string staminaTime;
	public bool starterPack;
	/// <summary>
	/// Saves the profile.
	/// </summary>
	public string SaveProfile() {
		isFb = ObscuredPrefs.GetInt ("auto_login", 0) == 1;
		isTut = ObscuredPrefs.GetInt ("firsttime", 0) == 1;
		if (FacebookManager.player != null) {
			fbID = FacebookManager.player.userID;
		} else {
			fbID = string.Empty;
		}
		coin = Constant.GetTotalCoin ();
		gem = Constant.GetTotalCrystal ();
		// Stages are read world by world, and each world stops at its first locked stage, so
		// stages after a locked one are not saved while the next world is still scanned. The index
		// packs both numbers: world 2, stage 5 gives 205.
		listDoneStage = new List<PlayerStage> ();
		for (int i = 0; i < 5; i++) {
			for (int j = 1; j <= 8; j++) {
				bool isLock = Constant.IsLockLevel (i, j);
				if (isLock == false) {
					PlayerStage aStage = new PlayerStage ();
					aStage.index = i * 100 + j;
					aStage.score = Constant.GetHighScore (i, j);
					aStage.clearTime = Constant.GetTimeClear (i, j);
					aStage.stars = Constant.GetLevelStars (i, j);
					aStage.combo = Constant.GetHighestCombo (i, j);
					listDoneStage.Add (aStage);
				} else
					break;
			}
		}
		heros = new List<PlayerHero> ();
		// Hero types 0 to 10 and gun types 0 to 9 are checked, and only unlocked ones are kept
		// along with their upgrade count.
		for (int i = 0; i < 11; i++) {
			bool isLock = PlayerData.IsLock ((PlayerData.TYPE)i);
			if (isLock == false) {
				PlayerHero aHero = new PlayerHero ();
				aHero.type = (PlayerData.TYPE)i;
				aHero.level = PlayerData.GetUpgradeTime (aHero.type);
				heros.Add (aHero);
			}
		}
		guns = new List<PlayerGun> ();
		for (int i = 0; i < 10; i++) {
			bool isLock = GunData.IsLock ((GunData.TYPE)i);
			if (isLock == false) {
				PlayerGun aGun = new PlayerGun ();
				aGun.type = (GunData.TYPE)i;
				aGun.level = GunData.GetUpgradeTime (aGun.type);
				guns.Add (aGun);
			}
		}
		listAchievement = new List<PlayerAchievement> ();
		// Every achievement type is saved whatever its state, with level 0 and status INPROGRESS
		// when nothing is stored.
		for (int i = 0; i < (int)ButtonAchievement.ACHIEVEMENT_TYPE.MAX; i++) {
			PlayerAchievement aAchie = new PlayerAchievement ();
			aAchie.type = (ButtonAchievement.ACHIEVEMENT_TYPE)i;
			aAchie.level = ObscuredPrefs.GetInt ("AchiLevel" + aAchie.type, 0);
			aAchie.status = ObscuredPrefs.GetString ("AchiStatus" + aAchie.type, "INPROGRESS");
			listAchievement.Add (aAchie);
		}

		totalCoin = Constant.GetTotalCoinAll ();
		loginDays = Constant.GetLoginDays ();
		totalKill = Constant.GetTotalKill ();
		totalScore = Constant.GetTotalScore ();
		abilities = new List<PlayerAbility> ();
		for (int i = 0; i < (int)ItemAbility.ABILITY_TYPE.MAX; i++) {
			int time = ItemAbility.GetUpgradeTime ((ItemAbility.ABILITY_TYPE)i);
			// Abilities with no upgrades are left out.
			if (time > 0) {
				PlayerAbility aAbi = new PlayerAbility ();
				aAbi.type = (ItemAbility.ABILITY_TYPE)i;
				aAbi.level = time;
				abilities.Add (aAbi);
			}
		}
		heroIndex = PlayerData.GetIndex ();
		gunIndex = GunData.GetIndex ();
		adsTime = ObscuredPrefs.GetString ("timeAds", string.Empty);
		stamina = ObscuredPrefs.GetInt ("STAMINA", 8);
		staminaTime = ObscuredPrefs.GetString ("StatinaTime", string.Empty);
		staminaBonus = ObscuredPrefs.GetInt ("StaminaBonus", 0);
		// True while the starter flag is still 0; ReadData writes the flag back only when this is
		// false.
		starterPack = ObscuredPrefs.GetInt ("starter", 0) == 0;
		string data = string.Empty;
		// Serializing to a StringWriter produces a UTF-16 declaration, which RequestBackup removes
		// before upload.
		XmlSerializer serializer = new XmlSerializer(this.GetType());
		using (StringWriter textWriter = new StringWriter())
		{
			serializer.Serialize(textWriter, this);
			data = textWriter.ToString();
			Debug.Log (data);
		}
		return data;
	}

	public static void ReadData(JSONNode node) {
		PlayerProfile aPro = new PlayerProfile ();
		aPro.fbID = node ["fbID"].Value;
		// int.Parse, bool.Parse and Enum.Parse throw on missing or malformed values, which stops
		// the restore at that point.
		aPro.coin = int.Parse (node ["coin"].Value);
		aPro.gem = int.Parse (node ["gem"].Value);
		aPro.listDoneStage = new List<PlayerStage> ();
		// Each list is read from a child named after its item class, matching the nesting
		// XmlSerializer writes for List fields.
		for (int i = 0; i < node["listDoneStage"]["PlayerStage"].Count; i++) {
			JSONNode json = node ["listDoneStage"]["PlayerStage"][i];
			PlayerStage src = new PlayerStage ();
			src.index = int.Parse (json ["index"].Value);
			src.score = int.Parse (json ["score"].Value);
			src.stars = int.Parse (json ["stars"].Value);
			src.combo = int.Parse (json ["combo"].Value);
			src.clearTime = int.Parse (json ["clearTime"].Value);
			aPro.listDoneStage.Add (src);
		}
		aPro.heros = new List<PlayerHero> ();
		for (int i = 0; i < node["heros"]["PlayerHero"].Count; i++) {
			JSONNode json = node ["heros"]["PlayerHero"][i];
			PlayerHero aHero = new PlayerHero ();
			// Enum values are matched by member name, as they appear in the serialized data.
			aHero.type = (PlayerData.TYPE)System.Enum.Parse(typeof(PlayerData.TYPE), json ["type"].Value) ;
			aHero.level = int.Parse (json ["level"].Value);
			aPro.heros.Add (aHero);
		}
		aPro.guns = new List<PlayerGun> ();
		for (int i = 0; i < node["guns"]["PlayerGun"].Count; i++) {
			JSONNode json = node ["guns"]["PlayerGun"] [i];
			PlayerGun aGun = new PlayerGun ();
			aGun.type = (GunData.TYPE)System.Enum.Parse(typeof(GunData.TYPE), json ["type"].Value) ;
			aGun.level = int.Parse (json ["level"].Value);
			aPro.guns.Add (aGun);
		}
		aPro.listAchievement = new List<PlayerAchievement> ();
		for (int i = 0; i < node["listAchievement"]["PlayerAchievement"].Count; i++) {
			JSONNode json = node ["listAchievement"]["PlayerAchievement"] [i];
			PlayerAchievement aAch = new PlayerAchievement ();
			aAch.type = (ButtonAchievement.ACHIEVEMENT_TYPE)System.Enum.Parse(typeof(ButtonAchievement.ACHIEVEMENT_TYPE), json ["type"].Value) ;
			aAch.level = int.Parse (json ["level"].Value);
			aAch.status = json ["status"].Value;
			aPro.listAchievement.Add (aAch);
		}
		aPro.isFb = bool.Parse(node ["isFb"].Value);
		aPro.isTut = bool.Parse(node ["isTut"].Value);
		aPro.totalCoin = int.Parse (node ["totalCoin"].Value);
		aPro.loginDays = int.Parse (node ["loginDays"].Value);
		aPro.totalKill = int.Parse (node ["totalKill"].Value);
		aPro.totalScore = int.Parse (node ["totalScore"].Value);
		aPro.abilities = new List<PlayerAbility> ();
		for (int i = 0; i < node["abilities"]["PlayerAbility"].Count; i++) {
			JSONNode json = node ["abilities"]["PlayerAbility"][i];
			PlayerAbility aAbi = new PlayerAbility ();
			aAbi.type = (ItemAbility.ABILITY_TYPE)System.Enum.Parse(typeof(ItemAbility.ABILITY_TYPE), json ["type"].Value) ;
			aAbi.level = int.Parse (json ["level"].Value);
			aPro.abilities.Add (aAbi);
		}
		// These flags are only ever set, never cleared, so a false value leaves any existing local
		// flag as it was. They are written before the fields below are parsed, so a later parse
		// failure leaves them written while the rest of the restore is skipped.
		if (aPro.isFb) {
			ObscuredPrefs.SetInt ("auto_login", 1);
		}
		if (aPro.isTut) {
			ObscuredPrefs.SetInt ("firsttime", 1);
			ObscuredPrefs.SetInt ("MapTut", 1);
			ObscuredPrefs.SetInt ("MapTut1", 1);
			ObscuredPrefs.SetInt ("IsTutShop", 1);
			ObscuredPrefs.SetInt ("TutDetail", 1);
		}
		aPro.heroIndex = int.Parse (node ["heroIndex"].Value);
		aPro.gunIndex = int.Parse (node ["gunIndex"].Value);
		aPro.adsTime = node ["adsTime"].Value;
		aPro.stamina = int.Parse (node ["stamina"].Value);
		aPro.staminaTime = node ["staminaTime"].Value;
		aPro.staminaBonus = int.Parse (node ["staminaBonus"].Value);
		aPro.starterPack = bool.Parse (node ["starterPack"].Value);
		// starterPack false means the starter flag was not 0 when saved, so it is restored as 1;
		// true leaves the local flag unchanged.
		if (!aPro.starterPack) {
			ObscuredPrefs.SetInt ("starter", 1);
		}
		ObscuredPrefs.SetInt ("Coin", aPro.coin);
		ObscuredPrefs.SetInt ("Crystal", aPro.gem);
		for (int i = 0; i < aPro.listDoneStage.Count; i++) {
			// Unpacks the stage index: 205 gives world 2 and stage 5.
			int world = aPro.listDoneStage [i].index / 100;
			int level = aPro.listDoneStage [i].index % 100;
			Constant.UnLockLevel (world, level);
			Constant.SetHighScore (world, level, aPro.listDoneStage [i].score);
			Constant.SaveTimeClear (aPro.listDoneStage [i].clearTime, world, level);
			// Writes one key for each earned star, indices 0 to stars - 1, in addition to the
			// stage's star count.
			for (int j = 0; j < aPro.listDoneStage [i].stars; j++) {
				ObscuredPrefs.SetInt ("Star" + world + "_" + level + "_" + j, 1);
			}
			Constant.SetLevelStars (world, level, aPro.listDoneStage[i].stars);
			Constant.SaveHighestCombo (aPro.listDoneStage [i].combo, world, level);
		}
		for (int i = 0; i < aPro.heros.Count; i++) {
			PlayerData.UnLock (aPro.heros [i].type);
			// Heroes and guns both use the UpgradeTime prefix followed by the enum member name.
			ObscuredPrefs.SetInt ("UpgradeTime" + aPro.heros [i].type, aPro.heros [i].level);
		}
		for (int i = 0; i < aPro.guns.Count; i++) {
			GunData.Unlock (aPro.guns [i].type);
			ObscuredPrefs.SetInt ("UpgradeTime" + aPro.guns [i].type, aPro.guns [i].level);
		}
		for (int i = 0; i < aPro.listAchievement.Count; i++) {
			PlayerAchievement pAch = aPro.listAchievement [i];
			ObscuredPrefs.SetInt ("AchiLevel" + pAch.type, pAch.level);
			ObscuredPrefs.SetString ("AchiStatus" + pAch.type, pAch.status);
		}
		Constant.SetTotalCoinAll (aPro.totalCoin);
		ObscuredPrefs.SetInt ("loginDays", aPro.loginDays);
		Constant.SetTotalKill (aPro.totalKill);
		Constant.SetTotalScore (aPro.totalScore);
		for (int i = 0; i < aPro.abilities.Count; i++) {
			// Ability levels are stored under upgrade followed by the enum member name.
			ObscuredPrefs.SetInt ("upgrade" + aPro.abilities [i].type, aPro.abilities [i].level);
		}
		PlayerData.SetIndex (aPro.heroIndex);
		GunData.SetIndex (aPro.gunIndex);	
		ObscuredPrefs.SetString ("timeAds", aPro.adsTime);
		ObscuredPrefs.SetInt ("STAMINA", aPro.stamina);
		ObscuredPrefs.SetString ("StatinaTime", aPro.staminaTime);
		ObscuredPrefs.SetInt ("StaminaBonus", aPro.staminaBonus);
		// The rebuilt profile is not returned; only the stored values change.
		return;
	}
}


/// <summary>
/// One unlocked stage, whose index is the world times 100 plus the stage number.
/// </summary>
[System.Serializable]
public class PlayerStage
{
	public int index;
	public int score;
	public int stars;
	public int clearTime;
	public int combo;
}

/// <summary>
/// An unlocked hero and its upgrade count.
/// </summary>
[System.Serializable]
public class PlayerHero
{
	public PlayerData.TYPE type;
	public int level;
}

/// <summary>
/// An unlocked gun and its upgrade count.
/// </summary>
[System.Serializable]
public class PlayerGun
{
	public GunData.TYPE type;
	public int level;
}

/// <summary>
/// An achievement's level and its stored status string.
/// </summary>
[System.Serializable]
public class PlayerAchievement
{
	public ButtonAchievement.ACHIEVEMENT_TYPE type;
	public string status;
	public int level;
}

/// <summary>
/// An upgraded ability and its upgrade count, which is always above zero when saved.
/// </summary>
[System.Serializable]
public class PlayerAbility
{
	public ItemAbility.ABILITY_TYPE type;
	public int level;
}
