using UnityEngine;
using UnityEngine.UI;


namespace GGBoosters
{
    public class BoosterPriceText : MonoBehaviour
    {

        public BoosterPriceText()
        {

        }
        // Use this for initialization
        void Start()
        {
            GetComponent<Text>().text = this.GetComponentInParent<BoosterBtn>().Price.ToString();
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
