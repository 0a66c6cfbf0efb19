using System.Collections.Generic;
using UnityEngine;

namespace Battle
{
    /// <summary>
    /// Items a dead enemy leaves where it fell. They are opened when the next wave starts (or the
    /// battle ends): one box flies to the item counter per item.
    /// </summary>
    public class DropBox
    {
        public static List<DropBox> boxes = new List<DropBox>();
        private Vector3 pos;
        private string code;
        private int num;

        public static DropBox creatDropBox(RoleBase role)
        {
            DropBox box = new DropBox { pos = role.myTrans.position };
            boxes.Add(box);
            return box;
        }

        public void init(string code, int num)
        {
            this.code = code;
            this.num = num;
        }

        public static void openAllDropBox()
        {
            foreach (DropBox box in boxes)
            {
                for (int i = 0; i < box.num; i++)
                {
                    DropBoxUI.creatDropBoxUI(box.code, box.pos);
                }
            }
            boxes.Clear();
        }
    }
}
