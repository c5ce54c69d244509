/*
 * A world button. On Start it switches to a locked sprite, suffixed with worldId, and a grey label
 * when the world is beyond the highest unlocked world and worldLock is not set. A click plays a
 * sound, then either returns or sets MapManager's worldId and opens that world's levels.
 */
using UnityEngine;
using Torronor;

    public class MapItemWorld : MonoBase
    {

        public int worldId;
        public bool worldLock;
        public string mapName;
        public UILabel txtWorldName;

        private UISprite spriteMain;
        void Start()
        {
            spriteMain = GetComponent<UISprite>();
            if (worldId > GameSharedPref.GetMaxWorld() && !worldLock)
            {
                spriteMain.spriteName = EncryptManager.decode("CAcYQA0qABEZMQNHEQ4bQhIw") + worldId;
                txtWorldName.color = new Color(0.78f, 0.78f, 0.78f);
            }
        }

        public void OnClick()
        {
            SoundManager.Instance.PlaySound(EncryptManager.decode("ARoZWgUbMhMFBwRF"));
            // The sound plays even when the world is blocked. worldId must be set before
            // ShowLevelInWorld, which reads it.
            if (worldLock || worldId > GameSharedPref.GetMaxWorld()) return;
            MapManager.Instance.worldId = worldId;
            MapManager.Instance.ShowLevelInWorld(mapName);
        }
    }
