/*
 * GoToScaleUp copies scaleUP into the main compass's CompassAnimScript and then destroys every
 * object listed in clearList. A null list destroys nothing.
 */
namespace DrataVia
{
    using UnityEngine;

    public class gotoscale : MonoBehaviour
    {
        public GameObject mainCompass;

        public float scaleUP;

        public GameObject[] clearList;

        private void GoToScaleUp()
        {
            // mainCompass must carry a CompassAnimScript, otherwise CAS is null.
            CompassAnimScript CAS = mainCompass.GetComponent<CompassAnimScript>();
            CAS.upScaleFactor = scaleUP;

            ClearObj();
        }

        void ClearObj()
        {
            if(clearList != null)
            {
                for(int i = 0; i < clearList.Length; ++i)
                {
                    Destroy(clearList[i]);
                }
            }
        }

        void Start ()
        {
		
        }
	
        void Update ()
        {
		
        }
    }
}
