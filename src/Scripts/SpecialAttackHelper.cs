using UnityEngine;

public class SpecialAttackHelper : MonoBehaviour {
	
	//The special weapons, one sound each (AudioHelper.AudioType.Special...)
	public enum AttackType { None, Mine, Laser, Wampa, Shield, BlackHole }
	
	public static AttackType attackTypeStatic = AttackType.None;
	public static bool manualSetUp = false;
}
