/*
 * Editor-created asset that holds the purchasable player attacks, each with a display name and a
 * price.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Player_IAP", menuName ="IAP/Player", order =1)]
public class PlayerIAP : ScriptableObject
{
    
    [System.Serializable]
    public class PlayerAttacks
    {
        public string name;
        public int price;
    }
    public PlayerAttacks[] attacks;
}
