/*
 * Editor-created asset that lists priced, named horse materials in four inspector-filled arrays:
 * skins, saddles, manes and armors.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Horse_IAP", menuName ="IAP/Horse", order =2)]
public class HorseIAP : ScriptableObject
{

    
    [System.Serializable]
    public class HorseMat
    {
        public int price;
        public string name = "Skin";
    }
    public HorseMat[] skins;
    public HorseMat[] saddles;
    public HorseMat[] manes;
    public HorseMat[] armors;
}
