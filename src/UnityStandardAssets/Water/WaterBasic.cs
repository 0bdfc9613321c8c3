/*
 * Scrolls the water material's wave offset every frame, in edit mode too. It reads WaveSpeed and
 * _WaveScale, multiplies them by the time divided by 20, and wraps each component into the range 0
 * to 1 before writing _WaveOffset.
 */
using UnityEngine;

namespace UnityStandardAssets.Water
{
    [ExecuteInEditMode]
    public class WaterBasic : MonoBehaviour
    {
        #region Unity lifecycle

        void Update()
        {
            Renderer renderer = GetComponent<Renderer>();
            if (!renderer)
            {
                return;
            }
            // sharedMaterial changes the material asset that every renderer using it shares.
            Material material = renderer.sharedMaterial;
            if (!material)
            {
                return;
            }

            var waveSpeed = material.GetVector("WaveSpeed");
            var waveScale = material.GetFloat("_WaveScale");

            var t = (Time.time/20.0f);

            Vector4 offset4 = waveSpeed * (t * waveScale);
            // Mathf.Repeat wraps each value, e.g. 2.3 becomes 0.3 and -0.2 becomes 0.8, so the
            // offsets stay small as time grows.
            Vector4 offsetClamped = new Vector4(Mathf.Repeat(offset4.x, 1.0f), Mathf.Repeat(offset4.y, 1.0f), Mathf.Repeat(offset4.z, 1.0f), Mathf.Repeat(offset4.w, 1.0f));
            material.SetVector("_WaveOffset", offsetClamped);
        }

        #endregion
    }
}
