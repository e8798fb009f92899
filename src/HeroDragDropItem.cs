/*
 * Gives a hero card drag feedback. On drag start it raises its panel, shows a "drag" child and
 * scales up slightly. On release it tweens back to its local origin, and when that ends it lowers
 * the panel, hides the marker and scales back to one.
 */
using UnityEngine;
using System.Linq;


    public class HeroDragDropItem : UIDragDropItem
    {
        public GameObject prefab;
        public BHero bHero = null;

        /// <summary>
        /// Scale reached while dragging, 6% above normal.
        /// </summary>
        private float scalesize = 1.06f;

        protected override void OnDragDropStart()
        {
            base.OnDragDropStart();
            // Depth 10 keeps the dragged card above the others; reset returns it to 5.
            base.gameObject.GetComponent<UIPanel>().depth = 10;
            base.gameObject.transform.Find("drag").gameObject.SetActive(true);
            var tweenScale = gameObject.GetComponent<TweenScale>();
            tweenScale.from = transform.localScale;
            tweenScale.delay = 0f;
            tweenScale.to = new Vector3(scalesize, scalesize, scalesize);
            tweenScale.ResetToBeginning();
            tweenScale.PlayForward();
        }

        /// <summary>
        /// The empty override means the base move handling never runs.
        /// </summary>
        protected override void OnDragDropMove(GameObject surface)
        {
        }

        protected override void OnDragDropRelease(GameObject surface)
        {
            base.OnDragDropRelease(surface);  
            Back();
        }

        private void Back()
        {
            var tweenPosition = base.gameObject.GetComponent<TweenPosition>();
            // Returns to the local origin, i.e. the parent's slot, starting from wherever the drop
            // left it.
            tweenPosition.from = transform.localPosition;
            tweenPosition.to = Vector3.zero;
            tweenPosition.ResetToBeginning();
            tweenPosition.PlayForward();
            // Reset runs only when the return tween finishes, so depth and scale stay raised until
            // the card is home.
            tweenPosition.SetOnFinished(reset);
            
        }

        private void reset()
        {
            base.gameObject.GetComponent<UIPanel>().depth = 5;
            base.gameObject.transform.Find("drag").gameObject.SetActive(false);
            var tweenScale = gameObject.GetComponent<TweenScale>();
            tweenScale.from = transform.localScale;
            tweenScale.to = Vector3.one;
            tweenScale.ResetToBeginning();
            tweenScale.PlayForward();
        }
        
    }
