[System.Serializable]
public class Items
{
    public string type;
    public UnityEngine.UI.Text textHolder;
    /// <summary>
    /// names and unlocked are separate arrays, so each name should pair with the unlocked flag at
    /// the same index.
    /// </summary>
    public string[] names;
    public bool[] unlocked;
    public Items()
    {
    }
}
