/*
 * Spawns a box icon in the battle UI at the screen spot of a world position, plays the tweens on
 * its msgBoard child, and after a fixed time credits one item and destroys itself. creatDropBoxUI
 * loads and instantiates the prefab, parents it under the battle UI panel, places it through
 * getWorldPos, then calls init before play, because play needs the tweens that init collects.
 * Update counts time only after play has set isPlay.
 */
using UnityEngine;

namespace Battle
{
    public class DropBoxUI : MonoBehaviour
    {
        public static GameObject ItemUI = null;
        /// <summary>
        /// Tweener components found on the msgBoard child by init and run forward by play.
        /// </summary>
        private UITweener[] tweens;

        private bool isPlay = false;

        /// <summary>
        /// Seconds since play started, compared with moveTime in Update.
        /// </summary>
        private float curTime = 0;

        private float moveTime = 1.5f;

        //某个世界坐标的位置映射到UI上
        //没用到BattleManager.battleCamera是因为BattleManager.battleCamera非常的恶心
        //改动了很多次，不仅不同手机分辨率适应不同，而且不同版本也略有不同
        public static Vector3 getWorldPos(Vector3 v3)
        {
            // The point goes to screen pixels through the battle camera, and z is zeroed so the UI
            // camera unprojects it at zero distance, keeping only the x and y screen position.
            Vector3 v = BattleCamera.MyCamera.WorldToScreenPoint(v3);
            v.z = 0;
            return BattleManager.battleUICamera.ScreenToWorldPoint(v);
        }


        public static DropBoxUI creatDropBoxUI(string code,Vector3 fromPos)
        {
            string uiPath = BattleManager.UIPath + "RoleUI/box_cartoon.prefab";

            GameObject obj = Engine.AssetLoader.Instance.loadAsset(uiPath) as GameObject;
            GameObject ui = GameObject.Instantiate(obj) as GameObject;

            //挂到UIPanel上
            ui.transform.parent = BattleManager.battleUIPanel.transform;
            // Setting parent keeps the world scale, so localScale is reset to one to take on the
            // panel's scale instead.
            ui.transform.localScale = Vector3.one;
            ui.transform.position = getWorldPos(fromPos);

            // The component is added at runtime, so it has no tweens until init runs.
            DropBoxUI item = ui.AddComponent<DropBoxUI>();
            item.init(code);
            item.play();
            return item;
        }

        public void init(string code)
        {
            GameObject msgBoard = transform.FindChild("msgBoard").gameObject;
            this.tweens = msgBoard.GetComponents<UITweener>();
            // The Sprite child under msgBoard gets its picture from the Lua side, keyed by code.
            BattleLua.setItemPicByItemId(msgBoard.transform.FindChild("Sprite").gameObject, code);
            moveTime = 1.5f;
            curTime = 0;
        }

        public void play()
        {
            this.isPlay = true;
            // tweens is null until init has run, so play must follow init.
            for (int i = 0; i < tweens.Length; i++)
            {
                this.tweens[i].PlayForward();
            }
        }

        void Awake()
        {
        }

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            if (isPlay)
            {
                curTime += Time.deltaTime;
                // At 60 frames per second about 90 frames pass before the item is counted; Destroy
                // takes effect at frame end, so each box adds one item.
                if (curTime >= moveTime)
                {
                    BattleLua.addItemNum(1);
                    Destroy(gameObject);
                }
            }
        }
    }
}
