/*
 * Menu entry that shows its selected state by scaling a root object, holds neighbour links for
 * directional navigation, and switches layer, active state and component enablement together when
 * shown or hidden.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Runner.Menu
{
    public class MenuItem : MonoBehaviour
    {
        public new Collider collider;
        public GameObject root;
        public float confirmDuration;
        public UnityEvent action;
        public Text text;
        public MenuItem selectOnLeft;
        public MenuItem selectOnRight;
        public MenuItem selectOnUp;
        public MenuItem selectOnDown;
        

        public void Highlight()
        {
            // Sets an absolute scale rather than multiplying, so any other scale on root is
            // replaced; Dehighlight resets it to one.
            root.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        }

        public void Dehighlight()
        {
            root.transform.localScale = Vector3.one;
        }
        
        public void SetText(string message)
        {
            text.text = message;
        }

        public void Activate()
        {
            this.gameObject.layer = CONSTANT.LAYER_UI;
            this.gameObject.SetActive(true);
            this.enabled = true;
        }

        public void Deactivate()
        {
            // Mirrors Activate step for step, moving the object to the ignore layer.
            this.gameObject.layer = CONSTANT.LAYER_IGNORE_UI;
            this.gameObject.SetActive(false);
            this.enabled = false;
        }
    }
}
