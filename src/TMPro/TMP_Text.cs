/*
 * Declares TextMeshPro option enums for overflow, masking, texture mapping and caret position,
 * together with plain data structs for tag attributes, pages and sprite lookups. The structs only
 * hold indices, lengths, hash codes and line metrics; there are no methods here, so any behaviour
 * lives wherever these values are read.
 */
using System;
using UnityEngine;
using LitJson;


namespace TMPro
{
    public enum TextOverflowModes { Overflow = 0, Ellipsis = 1, Masking = 2, Truncate = 3, ScrollRect = 4, Page = 5 }
    public enum MaskingTypes { MaskOff = 0, MaskHard = 1, MaskSoft = 2 }
    public enum TextureMappingOptions { Character = 0, Line = 1, Paragraph = 2, MatchAspect = 3 }
    public enum CaretPosition { None = 0, Left = 1, Right = 2 }
    public enum Compute_DistanceTransform_EventTypes { Processing = 0, Completed = 1 }

    /// <summary>
    /// These two enums use implicit values starting at 0.
    /// </summary>
    public enum TextRenderFlags { Render, DontRender, GetPreferredSizes }
    public enum MaskingOffsetMode { Percentage, Pixel }


    // Structures

    [Serializable]
    public struct TagAttribute
    {
        public int startIndex;
        public int length;
        public int hashCode;
    }


    /// <summary>
    /// Serializable lets the struct's public fields be stored by Unity and .NET serializers.
    /// </summary>
    [Serializable]
    public struct XML_TagAttribute
    {
        public int nameHashCode;
        public TagType valueType;
        public int valueStartIndex;
        public int valueDecimalIndex;
        public int valueLength;
        public int valueHashCode;
    }

    /// <summary>
    /// Values skip 3, so ColorValue is 4 rather than directly following StringValue.
    /// </summary>
    public enum TagType { None = 0, NumericalValue = 1, StringValue = 2, ColorValue = 4 }
    public enum TagUnits { Pixels, FontUnits, Percentage }



    public struct TMP_PageInfo
    {
        public int firstCharacterIndex;
        public int lastCharacterIndex;
        public float ascender;
        public float baseLine;
        public float descender;
    }

    public struct TMP_SpriteInfo
    {
        public int spriteIndex;
        public int characterIndex;
        public int vertexIndex;
    }

    public enum TMP_TextElementType { Character, Sprite }
}
