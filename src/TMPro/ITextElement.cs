using System;
using UnityEngine;
using UnityEngine.UI;


namespace TMPro
{
    public interface ITextElement
    {
        Material sharedMaterial { get; }

        /// <summary>
        /// Forces the Text Object to be updated immediately.
        /// </summary>
        void Rebuild(CanvasUpdate update);

        /// <summary>
        /// Unity objects already have this method with the same signature.
        /// </summary>
        int GetInstanceID();
    }

}
