/*
 * Tracks, for each cell index, the image and bundle name last shown, and puts a generated texture
 * on a cell's renderer or image. Callers size it with Initialize first, then start the Set methods
 * as coroutines with a cell index below that size. ClearImage and OnClose empty the bundle slots.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Uno
{
    public class UICellImageLoader : MonoBehaviour
    {
        private string[] m_LoadedAssetBundles;
        private string[] m_CellImageName;

        public void Initialize(int size)
        {
            m_LoadedAssetBundles = new string[size];
            m_CellImageName = new string[size];
        }

        /// <summary>
        /// Forgets the bundle for every cell. Image names and the textures already displayed are
        /// kept.
        /// </summary>
        public void OnClose()
        {
            for (int index = 0; index < m_LoadedAssetBundles.Length; index++)
            {
                if (!string.IsNullOrEmpty(m_LoadedAssetBundles[index]))
                {
                    m_LoadedAssetBundles[index] = null;
                }
            }
        }

        /// <summary>
        /// Contains no yield return, so it runs to the end within the StartCoroutine call. Empty
        /// image or bundle names leave the renderer unchanged and the slot empty, but onComplete
        /// still runs.
        /// </summary>
        public IEnumerator SetRendererWithGameImage(Renderer renderer, string imageName, string bundleName, int cellIndex, Action<object> onComplete = null, object onCompleteData = null, int materialIndex = 0)
        {
            if (!string.IsNullOrEmpty(m_LoadedAssetBundles[cellIndex]))
            {
                m_LoadedAssetBundles[cellIndex] = null;
            }
            if (string.IsNullOrEmpty(imageName) || string.IsNullOrEmpty(bundleName))
            {
                if (onComplete != null)
                {
                    onComplete(onCompleteData);
                }
                yield break;
            }
            m_CellImageName[cellIndex] = imageName;
            m_LoadedAssetBundles[cellIndex] = bundleName;
            // materialIndex selects which of the renderer's materials receives the texture.
            renderer.materials[materialIndex].mainTexture = PlaceholderImage(imageName);
            if (onComplete != null)
            {
                onComplete(onCompleteData);
            }
        }

        /// <summary>
        /// Stands in for the bundle's image of that name: a blank texture named after it.
        /// </summary>
        private static Texture2D PlaceholderImage(string imageName)
        {
            return new Texture2D(2, 2) { name = imageName };
        }

        public IEnumerator SetImageWithGameImage(Image image, string imageName, string bundleName, int cellIndex, Action<object> onComplete = null, object onCompleteData = null)
        {
            if (!string.IsNullOrEmpty(m_LoadedAssetBundles[cellIndex]))
            {
                m_LoadedAssetBundles[cellIndex] = null;
            }
            if (string.IsNullOrEmpty(imageName) || string.IsNullOrEmpty(bundleName))
            {
                if (onComplete != null)
                {
                    onComplete(onCompleteData);
                }
                yield break;
            }
            m_CellImageName[cellIndex] = imageName;
            m_LoadedAssetBundles[cellIndex] = bundleName;
            Texture2D texture = PlaceholderImage(imageName);
            // The sprite spans the whole texture with its pivot at the center.
            image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            if (onComplete != null)
            {
                onComplete(onCompleteData);
            }
        }

        /// <summary>
        /// Only the bundle slot is emptied; the image already shown stays.
        /// </summary>
        public void ClearImage(int cellIndex)
        {
            if (!string.IsNullOrEmpty(m_LoadedAssetBundles[cellIndex]))
            {
                m_LoadedAssetBundles[cellIndex] = null;
            }
        }
    }
}
