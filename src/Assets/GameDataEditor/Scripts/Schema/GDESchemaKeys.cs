/*
 * String names for each schema; PlayerData matches the "_gdeSchema" value that
 * GDEPlayerDataData.SaveToDict writes.
 */
using UnityEngine;


namespace GameDataEditor
{
	public class GDESchemaKeys
	{
		public static string PlayerData = "PlayerData";
		public static string Level = "Level";
		public static string Settings = "Settings";
		public static string Skill = "Skill";
		public static string Item = "Item";
		public static string GameObjectStateRecord = "GameObjectStateRecord";
		public static string CharacterSkin = "CharacterSkin";
		public static string TreeData = "TreeData";
		public static string Gift = "Gift";
		public static string ChallengeLevel = "ChallengeLevel";
	}
}
