/*
 * Runs the map screen: a horizontal scroll of worlds and a level panel that tweens in over it.
 * Scroll events hide the back effect while dragging. When the scroll stops, the effect is
 * reparented to the world whose x position matches the scroll offset, and that world's dot is lit.
 * worldId doubles as the screen state: MapItemWorld sets it before ShowLevelInWorld, and
 * BackButton either tweens back to the worlds and resets it to 0, or leaves the scene when it is
 * already 0.
 */
using System.Collections.Generic;
using DG.Tweening;
using Torronor;
using UnityEngine;

    public class MapManager : SingletonGame<MapManager>
    {
        public int worldId { get; set; }
        public List<Transform> levelWorldList;
        public List<GameObject> dotList;
        public List<GameObject> levelItemList;

        public Transform levelGroup;

        public UIScrollView scrollView;
        public UIScrollView scrollViewChild;
        public UIGrid gridChild;

        public Transform effectBack;
        public Transform worldGroup;

        public UILabel txtRuntime;


        public AnimationCurve curve;


    void Start()
        {
            Time.timeScale = 1;
            scrollView.onStoppedMoving += OnStoppedWord;
            scrollView.onDragStarted += OnDragStartWord;
            // The first dot is lit before any scroll has stopped.
            dotList[0].SetActive(true);
            Singleton<AdmobManager>.Instance.HideBanner();
            SoundManager.Instance.PlayMusic(Constants.MENU_MUSIC);

        GoogleAnalyticManager.Instance.LogScreen(ScreenTrack.MapScene.ToString());
        }

        private void OnDragStartWord()
        {
            effectBack.gameObject.SetActive(false);
        }

        private void OnStoppedWord()
        {
            effectBack.gameObject.SetActive(true);
            // Positions are compared as rounded absolute values. For example, a scroll at -1279.6
            // rounds to -1280 and matches a world at local x 1280 or -1280.
            float currentPos = Mathf.RoundToInt(scrollView.transform.localPosition.x);
            // Stays -1 when no world lines up, and then the lit dot and the back effect stay as
            // they were; dotList must hold one dot per world in levelWorldList, in the same order.
            int pos = -1;

            for (int i = 0; i < levelWorldList.Count; i++)
            {
                if (Mathf.RoundToInt(Mathf.Abs(levelWorldList[i].localPosition.x)) == Mathf.RoundToInt(Mathf.Abs(currentPos)))
                {
                    pos = i;
                    effectBack.parent = levelWorldList[i];
                    effectBack.localPosition = Vector3.zero;
                    break;
                }
            }
            if (pos < 0) return;

            for (int i = 0; i < dotList.Count; i++)
            {
                dotList[i].SetActive(false);
            }

            dotList[pos].SetActive(true);
        }

    public void OnClickBack()
        {
            BackButton();
        }

        private void BackButton()
        {
            if (worldId > 0)
            {
                worldGroup.DOLocalMoveY(0, 0.58f).SetEase(curve);
                // worldId, the child scroll, its clip offset and the grid are reset only when the
                // slide-out tween completes, after the level panel has moved away.
                levelGroup.DOLocalMoveY(-1000, 0.58f).SetEase(curve).OnComplete(() =>
                {
                    levelGroup.gameObject.SetActive(false);
                    worldId = 0;

                    scrollViewChild.transform.localPosition = Vector3.zero;
                    scrollViewChild.panel.clipOffset = new Vector2(0, 0);
                    gridChild.transform.localPosition = Vector3.zero;
                });
            }
            else
            {
                Application.LoadLevel(EncryptManager.decode("LgoDWzkWCB4M"));
            }
        }

        public void ShowLevelInWorld(string mapName)
        {
            levelGroup.gameObject.SetActive(true);
            worldGroup.DOLocalMoveY(1000f, 0.58f).SetEase(curve);
            levelGroup.DOLocalMoveY(0f, 0.58f).SetEase(curve);
            txtRuntime.text = mapName;

            int levelMax = GameSharedPref.GetLevelInWorld(worldId);

           // Shifts the grid left by the x of the highest unlocked level's item, so that item sits
           // at the grid origin; e.g. levelMax 4 uses levelItemList[3]. levelMax must be between 1
           // and levelItemList.Count.
           gridChild.transform.localPosition = new Vector3(-levelItemList[levelMax - 1].transform.localPosition.x, gridChild.transform.localPosition.y);
        }


    }
