public static class Constants
{
    public const string PACKAGE_NAME = "com.example.game";
    public const string MENU_MUSIC = "menu";
    public const string MENU_EXIT_GAME = "Do you want to quit the game?";
    public const string SHOP_BUY_ITEM = "Do you want to buy this item?";
    public const string SHOP_MAX_ITEM = "This item is already at its maximum.";

    // Pool prefab names of the hit explosions; BossAI picks one at random.
    public static readonly string[] ExplosionArrs = { "Explosion1", "Explosion2" };
}

public static class Tags
{
    public const string BOX_FIGHTING = "BoxFighting";
    public const string BULLET_PLAYER = "BulletPlayer";
}
