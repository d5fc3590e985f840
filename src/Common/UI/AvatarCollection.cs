using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "AvatarCollection", menuName = "Data/Avatar Collection")]
public class AvatarCollection : ScriptableObject
{
    [SerializeField] private List<Sprite> avatars = new List<Sprite>();

    public Sprite GetAvatar(int id) => id >= 0 && id < avatars.Count ? avatars[id] : null;

    public int GetCollectionSize() => avatars.Count;
}
