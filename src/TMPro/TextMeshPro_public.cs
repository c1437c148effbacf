using UnityEngine;
using UnityEngine.UI;


namespace TMPro
{
}
