/*
 * Game-over popup with no behaviour of its own; OnButtonUp ignores every button.
 */
using UnityEngine;

namespace talretec
{
    public class OPopupGameover : OPopupScene
    {

        void Start()
        {

        }

        void Update()
        {


        }
        public override void OnButtonUp(OButton button)
        {
        }



    }
}
