/*
 * Shared helpers for avatar and NPC appearance: shader property names, material-name filters,
 * enums whose values mirror shader indices, and static functions that gather renderer materials
 * into a list and then write a color or mask texture to every material in it. Gathering has to
 * come first, because the setters only touch materials already in the list.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Uno
{
    public class CustomizeUtils
    {
        /// <summary>
        /// Property names handed to Material setters; they have to match the shader's property
        /// names exactly for a write to land.
        /// </summary>
        public static readonly string s_skinColor = "_SkinColor";
        public static readonly string s_colorA = "_ColorA";
        public static readonly string s_colorB = "_ColorB";
        public static readonly string s_expression = "_Y";
        public static readonly string s_blink = "_X";
        public static readonly string s_faceTexture = "_FaceTexture";
        public static readonly string s_mask = "_MainTex";

        // NAMES USED TO FILTER OUT MATERIALS/MESH RENDERERS WHEN FINDING ALL INSTANCED MATERIALS/RENDERERS
        public static readonly string s_filterSkin = "Avatar_Skin (Instance)";
        public static readonly string s_filterShirt = "Avatar_Shirt (Instance)";
        public static readonly string s_filterPants = "Avatar_Pants (Instance)";

        public enum eFaceStyle // Mirrors shader
        {
            kMan = 0,
            kWoman,
        }

        public enum eAccessoryType
        {
            kHat = 0,
            kHair,
            kGlasses,
            kBack,
            kFacialHair,
            /// <summary>
            /// Here and in the enums below, kLast is one past the final real value (5 in this
            /// enum), so it serves as a count and as the exclusive top of an int Random.Range roll.
            /// </summary>
            kLast
        }

        public enum eEyeExpressions // Mirrors shader
        {
            kDefault = 0,
            kSad,
            kAngry,
            kSurprise,
            kHalfOpen,
            kSquint,
            kBlink,
            kLast
        }

        public enum eMouthExpressions // Mirrors shader
        {
            kDefault = 0,
            kSmileMedium,
            kSmileBig,
            kFrownSmall,
            kFrownMedium,
            kFrownBig,
            kFrownSurprise,
            kScared,
            kLast
        }

        public enum eTop
        {
            kShirt = 0,
            kDress,
            kLast
        }

        public enum eArms
        {
            kSleeveless = 0,
            kShortSleeves,
            kLongSleeves,
            kLast
        }

        /// <summary>
        /// Appends to _m, for every renderer in _r, the materials that pass _filter; _m is not
        /// cleared first, so running it twice on one list adds every entry twice.
        /// </summary>
        public static void CacheList(ref List<Renderer> _r, ref List<Material> _m, string _filter)
        {
            for (int i = 0; i < _r.Count; ++i)
            {
                CacheSingle(ref _m, _r[i], _filter);
            }
        }
 
        public static void CacheSingle(ref List<Material> _list, Renderer _r, string _filter)
        {
            for (int i = 0; i < _r.materials.Length; i++)
            {
                Material matCached = _r.materials[i];

                // A null or empty filter keeps every material; otherwise only a material whose
                // name equals the filter exactly, such as the instanced skin material named by
                // s_filterSkin, is added.
                if (_filter == "" || _filter == null)
                {
                    _list.Add(matCached);
                }
                else if (matCached.name == _filter)
                {
                    _list.Add(matCached);
                }
            }
        }

        /// <summary>
        /// Writes one color property to every listed material, so an empty list changes nothing.
        /// </summary>
        public static void SetMaterialColor(ref List<Material> _m, string _property, Color _color)
        {
            for (int i = 0; i < _m.Count; ++i)
            {
                _m[i].SetColor(_property, _color);
            }
        }

        public static void SetMaskTexture(ref List<Material> _m, Texture2D _maskTexture)
        {
            for (int i = 0; i < _m.Count; ++i)
            {
                _m[i].SetTexture(s_mask, _maskTexture);
            }
        }
    }
}
