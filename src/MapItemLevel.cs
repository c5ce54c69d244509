/*
 * A level button on the map. Each time it is enabled, it fills the score and level labels for the
 * current MapManager world. It then compares its level with the highest unlocked level in that
 * world to pick locked or unlocked colours and sprite, with separate sprites for boss levels.
 * OnClick acts only when the level is unlocked: it stores the world and level as current and loads
 * a scene.
 */
using UnityEngine;
using Torronor;


    public class MapItemLevel : MonoBase
    {

        public int level;
        public bool levelBoss;
        public UILabel txtScore;
        public UILabel txtLevel;


        private UISprite spriteMain;
        private bool isLock;
        void OnEnable()
        {

            // The sprite is looked up once and kept, because OnEnable runs on every re-enable.
            if (spriteMain == null)
                spriteMain = GetComponent<UISprite>();
            txtScore.text = GameSharedPref.GetMaxCoinLevel(MapManager.Instance.worldId, level).ToString();
            txtLevel.text = level.ToString();
            int levelMax = GameSharedPref.GetLevelInWorld(MapManager.Instance.worldId);

            print(EncryptManager.decode("DwobSwY4DAg=") + levelMax + EncryptManager.decode("QyYDDj0aHxwNTg==") + MapManager.Instance.worldId + EncryptManager.decode("QyIMVkoiAgIFCkc=") + GameSharedPref.GetMaxWorld());
            // A level is locked only when it is strictly above levelMax. With levelMax 3, level 3
            // is playable and level 4 is greyed at 0.78.
            if (level > levelMax)
            {
                isLock = true;
                txtLevel.color = new Color(0.78f, 0.78f, 0.78f);
                if (levelBoss)
                    spriteMain.spriteName = EncryptManager.decode("CAcYQA0qARUfCwtxAAAKXSgDHQ8P");
                else
                    spriteMain.spriteName = EncryptManager.decode("CAcYQA0qARUfCwtxDgAaRQ==");

            }
            else
            {
                isLock = false;
                txtLevel.color = new Color(1, 0.94f, 0);
                if (levelBoss)
                    spriteMain.spriteName = EncryptManager.decode("CAcYQA0qARUfCwtxAAAKXQ==");
                else
                    spriteMain.spriteName = EncryptManager.decode("CAcYQA0qARUfCws=");

            }
        }

        void OnClick()
        {
            if (!isLock)
            {
                //vao choi level
                SoundManager.Instance.PlaySound(EncryptManager.decode("ARoZWgUbMhMFBwRF"));
                // The current level is stored before the scene load because GameManager builds the
                // level prefab name from it in Awake.
                GameSharedPref.SetCurrentLevel(MapManager.Instance.worldId, level);
                Application.LoadLevel(EncryptManager.decode("Lg4EQC0UABU6DQJABw=="));
            }
        }
    }
