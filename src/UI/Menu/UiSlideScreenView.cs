/*
 * Lays out slot GameObjects on horizontally scrolled pages of up to six slots each, and keeps a
 * page selector in step with the page the scroll view is centered on. AddSlot puts each slot on
 * the first page with room. When every page is full it creates a new page, placed one viewport
 * width to the right of the last. Initialize must run first to wire the centering event, and
 * InitPageSelector after the slots are added, because it hides the selector unless there is more
 * than one page. SelectPage scrolls to a page by springing the panel until that page sits at the
 * viewport center.
 */
using System.Collections.Generic;
using UnityEngine;
using Controllers;
using NGUI.Scripts.Interaction;
using NGUI.Scripts.Internal;
using UI.Menu;


namespace UI.Menu
{
    public class UiSlideScreenView : MonoBehaviour
    {
        public GameObject Root;
        public UIScrollView ScrollView;
        public GameObject ScreenActivateButton;
        public UiPageSelector PageSelector;

        private GameManager _gameManager;

        /// <summary>
        /// Six slots per page, three per line, gives two rows of three.
        /// </summary>
        private const int MAX_SLOTS_IN_GRID = 6;
        private const int MAX_SLOTS_IN_LINE = 3;

        /// <summary>
        /// Slot widgets are resized to this size, and the grid cell adds the offsets below, so
        /// slots sit 510 units apart horizontally and 380 vertically.
        /// </summary>
        private const int CELL_WIDTH = 480;
        private const int CELL_HEIGHT = 360;

        private const int CELL_WIDTH_OFFSET = 30;
        private const int CELL_HEIGHT_OFFSET = 20;

        /// <summary>
        /// Maps each page grid to the slots placed on it; its count is the page count, and
        /// SelectPage numbers pages in this dictionary's enumeration order.
        /// </summary>
        private Dictionary<UIGrid, List<GameObject>> _screens = new Dictionary<UIGrid, List<GameObject>>();

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;

            if (ScreenActivateButton != null)
            {
                UIEventListener.Get(ScreenActivateButton).onClick += OnButtonClicked;
            }

            // Подцепляемся к центрирующему объекту (UICenterOnChild), определяем активный экран и выставляем селектор страниц.
            UICenterOnChild cntr = ScrollView.GetComponentInChildren<UICenterOnChild>();
            // Each time the centering component raises CenterOnChildByIndex, the selector marks
            // the button with that index.
            cntr.CenterOnChildByIndex += PageSelector.SetActiveButton;  // событие изменения активного экрана.
        }


        public void InitPageSelector()
        {
            // Подцепляемся к центрирующему объекту (UICenterOnChild), определяем активный экран и выставляем селектор страниц.
            UICenterOnChild cntr = ScrollView.GetComponentInChildren<UICenterOnChild>();
            // Index of the page nearest the center right now, so the selector opens on the visible
            // page.
            int activeScreenIndex = cntr.GetClosestChildIndex();

            // Zero or one page needs no selector, so it is hidden instead of initialized.
            if (GetPagesCount() > 1)
            {
                PageSelector.Initialize(this);
                PageSelector.SetActiveButton(activeScreenIndex);
            }
            else
            {
                PageSelector.gameObject.SetActive(false);
            }
        }

        public void AddSlot(GameObject slotGo)
        {
            // First fit: a seventh slot finds the only page already holding six, so it goes to a
            // new page named screen_1.
            bool placed = PlaceToFirstEmptyPlace(slotGo);

            if (!placed)
            {
                //WE NEED PLACE TO NEW SCREEN
                UIGrid newScreen = CreateEmptyScreen();

                // CreateEmptyScreen already registered the new page in _screens, so the slot is
                // counted against that page's six.
                _screens[newScreen].Add(slotGo);

                slotGo.transform.parent = newScreen.transform;
                UIWidget placingWidget = slotGo.GetComponent<UIWidget>();
                if (placingWidget != null)
                {
                    placingWidget.SetDimensions(CELL_WIDTH, CELL_HEIGHT);
                }

                // Pointing the slot's drag handler at the scroll view lets a drag that starts on a
                // slot scroll the pages.
                UIDragScrollView uiDragScrollView = slotGo.GetComponent<UIDragScrollView>();
                if (uiDragScrollView != null)
                {
                    uiDragScrollView.scrollView = ScrollView;
                }

                // Reposition lays the grid's children out into cells once the slot is parented.
                newScreen.Reposition();
            }
        }

        public int GetPagesCount()
        {
            return _screens.Count;
        }

        public void SelectPage(int pageIndex)
        {
            int counter = 0;
            // An index that is negative or not below the page count matches no page, so nothing
            // scrolls.
            foreach (var screenPair in _screens)
            {
                if (counter == pageIndex)
                {
                    CenterOn(screenPair.Key.transform);
                    break;
                }
                counter++;
            }
        }

        private bool PlaceToFirstEmptyPlace(GameObject objectToPlace)
        {
            foreach (var screen in _screens)
            {
                if (screen.Value.Count < MAX_SLOTS_IN_GRID)
                {
                    screen.Value.Add(objectToPlace);
                    objectToPlace.transform.parent = screen.Key.transform;

                    UIWidget placingWidget = objectToPlace.GetComponent<UIWidget>();
                    if (placingWidget != null)
                    {
                        placingWidget.SetDimensions(CELL_WIDTH, CELL_HEIGHT);
                    }

                    UIDragScrollView uiDragScrollView = objectToPlace.GetComponent<UIDragScrollView>();
                    if (uiDragScrollView != null)
                    {
                        uiDragScrollView.scrollView = ScrollView;
                    }

                    screen.Key.Reposition();
                    return true;
                }
            }
            return false;
        }

        private UIGrid CreateEmptyScreen()
        {
            // The new page's index equals the current page count, e.g. 0 for the first page, and
            // sets both its name and its horizontal position.
            int objectIndex = _screens.Count;

            GameObject newScreenGo = new GameObject("screen_" + objectIndex);
            UIGrid newScreen = newScreenGo.AddComponent<UIGrid>();
            newScreen.arrangement = UIGrid.Arrangement.Horizontal;
            newScreen.maxPerLine = MAX_SLOTS_IN_LINE;
            newScreen.cellWidth = CELL_WIDTH + CELL_WIDTH_OFFSET;
            newScreen.cellHeight = CELL_HEIGHT + CELL_HEIGHT_OFFSET;
            newScreen.pivot = UIWidget.Pivot.Center;
            // Alphabetic sorting orders the slots within a page by GameObject name, not by the
            // order they were added.
            newScreen.sorting = UIGrid.Sorting.Alphabetic;
            newScreenGo.transform.parent = Root.transform;
            newScreenGo.transform.localScale = Vector3.one;

            UIWidget uiWidget = newScreenGo.AddComponent<UIWidget>();
            // Each page gets a widget the size of the panel's viewport and sits that far to the
            // right of the previous page; with a 1280-wide view, page 2 starts at x = 2560.
            var emptySpace = ScrollView.panel.GetViewSize();
            uiWidget.SetDimensions((int) emptySpace.x, (int) emptySpace.y);
            newScreenGo.transform.localPosition = new Vector3(objectIndex*emptySpace.x, 0, 0);

            _screens[newScreen] = new List<GameObject>();
            return newScreen;
        }

        public void Enable()
        {
            ScrollView.gameObject.SetActive(true);
        }

        public void Disable()
        {
            ScrollView.gameObject.SetActive(false);
        }

        private void OnButtonClicked(GameObject go)
        {
        }


        #region Centering
        //---CENTERING------

        // Centers the scroll view on the specified target. Such as an object returned by NGUITools.FindInParents
        void CenterOn(Transform target, Vector3 panelCenter)
        {
            if (ScrollView != null && ScrollView.panel != null)
            {
                Transform panelTrans = ScrollView.panel.cachedTransform;
                GameObject go = target.gameObject;

                Vector3 targetLocal = panelTrans.InverseTransformPoint(target.position);
                Vector3 panelCenterLocal = panelTrans.InverseTransformPoint(panelCenter);

                // Offset from the panel center to the target in panel space; moving the panel by
                // its negative brings the target to the center.
                Vector3 pos = targetLocal - panelCenterLocal;

                // Axes the scroll view cannot move along are zeroed, so centering never shifts the
                // panel in those directions.
                if (!ScrollView.canMoveHorizontally) pos.x = 0f;
                if (!ScrollView.canMoveVertically) pos.y = 0f;
                pos.z = 0f;

                // Springs the panel toward the new position with strength 6; clearing onFinished
                // drops any callback left by an earlier spring.
                SpringPanel.Begin(ScrollView.panel.cachedGameObject, panelTrans.localPosition - pos, 6f).onFinished = null;
            }
        }

        // Centers the scroll view on the specified target. Such as an object returned by NGUITools.FindInParents
        public void CenterOn(Transform target)
        {
            if (ScrollView != null && ScrollView.panel != null)
            {
                Vector3[] corners = ScrollView.panel.worldCorners;
                // worldCorners lists bottom-left first and top-right third, so their midpoint is
                // the panel's world center.
                Vector3 panelCenter = (corners[2] + corners[0])*0.5f;

                CenterOn(target, panelCenter);
            }
        }

        //---/CENTERING-----
        #endregion
    }
}
