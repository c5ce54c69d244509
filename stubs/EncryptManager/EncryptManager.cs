// Stand-in for the game's string decoder. The code hides most of its own names (scenes, prefabs,
// objects, sprites, sounds, keys, routes) behind EncryptManager.decode("..."). Those strings stay
// hidden: no decoder is written by design, so decode hands each string back unchanged and every
// hidden string works as an opaque key, the same wherever the same literal is used.
public static class EncryptManager
{
    public static string decode(string value)
    {
        return value;
    }
}
