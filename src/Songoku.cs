/// <summary>
/// The player character, spawned from the pool; attack is what each of its hits takes off.
/// </summary>
public class Songoku : CharacterBase
{
    public bool isDie;
    public float attack = 10f;
}
