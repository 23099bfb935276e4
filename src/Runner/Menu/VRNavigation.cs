/*
 * Moves a gamepad selection around a grid of menu items linked by their selectOnLeft,
 * selectOnRight, selectOnUp and selectOnDown references. It keeps one current item, starting at
 * the first array entry. Activate and Deactivate show and hide that item's highlight while keeping
 * the selection. Each move follows one link and changes the selection only when the linked item
 * exists and is enabled. In the editor, selecting the object draws the links as gizmo lines.
 */
using UnityEngine;

namespace Runner.Menu
{
    using Menu;

    namespace InputEngine
    {
        public class VRNavigation : MonoBehaviour
        {
            /// <summary>
            /// The first entry is the starting selection. Other items are reached through links,
            /// and the array is otherwise walked only for gizmos.
            /// </summary>
            public MenuItem[] menuItems;
            public MenuItem currentSelectedMenuItem;

            protected virtual void Awake()
            {
				// Requires a non-empty menuItems array; an empty one throws here.
				currentSelectedMenuItem = menuItems[0];
            }
            protected virtual void OnDrawGizmosSelected()
            {
                foreach (var menuItem in menuItems)
                {
                    // Unity's bool conversion of an object reference is false for a missing link,
                    // so only set links are drawn.
                    if (menuItem.selectOnLeft)
                        Gizmos.DrawLine(menuItem.transform.position, menuItem.selectOnLeft.transform.position);

                    if (menuItem.selectOnRight)
                        Gizmos.DrawLine(menuItem.transform.position, menuItem.selectOnRight.transform.position);

                    if (menuItem.selectOnUp)
                        Gizmos.DrawLine(menuItem.transform.position, menuItem.selectOnUp.transform.position);

                    if (menuItem.selectOnDown)
                        Gizmos.DrawLine(menuItem.transform.position, menuItem.selectOnDown.transform.position);
                }
            }

            public void Activate()
            {
                // Because the selection survives Deactivate, reactivating highlights the last item
                // chosen rather than the first.
                currentSelectedMenuItem.Highlight();
            }
            public void Deactivate()
            {
                currentSelectedMenuItem.Dehighlight();
            }

            public void MoveLeft()
            {
                // A move needs a linked item that is enabled. Otherwise the selection and
                // highlights stay unchanged and only a log line is written. The old item is
                // dehighlighted before the new one is highlighted, then it becomes current.
                var nextMenuItem = currentSelectedMenuItem.selectOnLeft;
                if (nextMenuItem != null && nextMenuItem.enabled)
                {
                    currentSelectedMenuItem.Dehighlight();
                    nextMenuItem.Highlight();
                    currentSelectedMenuItem = nextMenuItem;
                }
                else
                {
                    Debug.Log("NO LEFT!");
                }
            }
            public void MoveRight()
            {
                // Same rule as MoveLeft, following selectOnRight.
                var nextMenuItem = currentSelectedMenuItem.selectOnRight;
                if (nextMenuItem != null && nextMenuItem.enabled)
                {
                    currentSelectedMenuItem.Dehighlight();
					nextMenuItem.Highlight();
                    currentSelectedMenuItem = nextMenuItem;
                }
                else
                {
                    Debug.Log("NO RIGHT!");
                }
            }
            public void MoveUp()
            {
                // Same rule as MoveLeft, following selectOnUp.
                var nextMenuItem = currentSelectedMenuItem.selectOnUp;
                if (nextMenuItem != null && nextMenuItem.enabled)
                {
                    currentSelectedMenuItem.Dehighlight();
                    nextMenuItem.Highlight();
                    currentSelectedMenuItem = nextMenuItem;
                }
                else
                {
                    Debug.Log("NO UP!");
                }
            }
            public void MoveDown()
            {
                // Same rule as MoveLeft, following selectOnDown.
                var nextMenuItem = currentSelectedMenuItem.selectOnDown;
                if (nextMenuItem != null && nextMenuItem.enabled)
                {
                    currentSelectedMenuItem.Dehighlight();
                    nextMenuItem.Highlight();
                    currentSelectedMenuItem = nextMenuItem;
                }
                else
                {
                    Debug.Log("NO DOWN!");
                }
            }
        }
    }
}
