using UnityEngine;


namespace TMPro
{
}
