/*
 * A pooled arrow. Setting its item fires it: it flies along its forward, hits the first IHitable
 * on its way with that item, and after a hit or at the end of its flight it hides and is free again.
 */
using Controllers.World.Base;
using Models.Items.SpecialItems;
using UnityEngine;

namespace Controllers.WeaponControllers
{
    public class ArrowController : MonoBehaviour
    {
        private const float Speed = 30f;
        private const float FlightDistance = 60f;

        private ItemArrow _baseArrowItem;
        private float _distanceLeft;

        public bool IsFree { get; private set; }

        public ItemArrow BaseArrowItem
        {
            get { return _baseArrowItem; }
            set
            {
                _baseArrowItem = value;
                _distanceLeft = FlightDistance;
                IsFree = false;
                gameObject.SetActive(true);
            }
        }

        public void SetRoot(Transform root)
        {
            transform.parent = root;
        }

        private void Update()
        {
            var step = Speed * Time.deltaTime;
            RaycastHit hit;
            if (Physics.Raycast(new Ray(transform.position, transform.forward), out hit, step))
            {
                var hitable = hit.collider.GetComponent<IHitable>();
                if (hitable != null)
                {
                    hitable.Hit(_baseArrowItem, 1f);
                }
                Release();
                return;
            }

            transform.position += transform.forward * step;
            _distanceLeft -= step;
            if (_distanceLeft <= 0f)
            {
                Release();
            }
        }

        private void Release()
        {
            IsFree = true;
            gameObject.SetActive(false);
        }
    }
}
