/*
 * On start, fills the scroll-direction example view with 20 cells whose messages run from "Cell 0"
 * to "Cell 19".
 */
using System.Linq;
using UnityEngine;

namespace UnityEngine.UI.Extensions.Examples
{
    public class Example03Scene : MonoBehaviour
    {
        [SerializeField] Example03ScrollView scrollView;

        void Start()
        {
            var data = Enumerable.Range(0, 20)
                .Select(i => new Example03CellDto { Message = "Cell " + i })
                .ToList();

            scrollView.UpdateData(data);
        }
    }
}
