using UnityEngine;
using System;

namespace DigitalOpus.MB.Core
{
    /// <summary>
    /// Values are implicit and Unity serializes enums as integers, so inserting or reordering
    /// members changes the meaning of saved settings.
    /// </summary>
    public enum MB2_LightmapOptions{
        preserve_current_lightmapping,
        ignore_UV2,
        copy_UV2_unchanged,
        generate_new_UV2_layout,
        copy_UV2_unchanged_to_separate_rects
    }

    /// <summary>
    /// none is zero and so the default value.
    /// </summary>
    public enum MB2_ValidationLevel{
        none,
        quick,
        robust
    }

    /// <summary>
    /// For setting log level.
    /// </summary>
    public enum MB2_LogLevel
    {
        /// <summary>
        /// Values ascend with verbosity, from none at 0 to trace at 5.
        /// </summary>
        none, // = 0
        error, // = 1
        warn,  // = 2
        info,  // = 3
        debug, // = 4
        trace  // = 5
    }

    /// <summary>
    /// The order differs from MB_OutputOptions: bakeIntoSceneObject is 0 here but 3 there, and
    /// bakeIntoPrefab is 2 here but 0 there. A cast between the two enums does not map like to
    /// like.
    /// </summary>
    public enum MB2_OutputOptions
    {
        bakeIntoSceneObject,
        bakeMeshAssetsInPlace,
        bakeIntoPrefab
    }

    /// <summary>
    /// Implicit values; add new algorithms at the end so saved selections keep their meaning.
    /// </summary>
    public enum MB2_PackingAlgorithmEnum
    {
        UnitysPackTextures,
        MeshBakerTexturePacker,
        MeshBakerTexturePacker_Fast,
        MeshBakerTexturePacker_Horizontal,
        MeshBakerTexturePacker_Vertical,
    }

    /// <summary>
    ///  Version defines and Current methods form the interface for the version compatiability service.
    ///  This layer exists to make MeshBaker future proof and enable it to work in different versions of unity
    ///  since APIs seem to change every couple of versions.
    /// </summary>
    public interface MBVersionInterface
    {
        string version();
        int GetMajorVersion();
        int GetMinorVersion();

        /**
         * This method is platform specific
         */
        bool GetActive(GameObject go);
        void SetActive(GameObject go, bool isActive);
        void SetActiveRecursively(GameObject go, bool isActive);
        UnityEngine.Object[] FindSceneObjectsOfType(Type t);
        bool IsRunningAndMeshNotReadWriteable(Mesh m);
        /**
         * @param get3 true to get uv3, false to get uv4.
         */
        Vector2[] GetMeshUV3orUV4(Mesh m, bool get3, MB2_LogLevel LOG_LEVEL);

        /**
         * @param t true to clear blend shapes and bind poses.
         */
        void MeshClear(Mesh m, bool t);

        void MeshAssignUV3(Mesh m, Vector2[] uv3s);
        void MeshAssignUV4(Mesh m, Vector2[] uv4s);

        Vector4 GetLightmapTilingOffset(Renderer r);

        /**
         * Bones are only set for a SkinnedMeshRenderer
         */
        Transform[] GetBones(Renderer r);

        /**
         * Optimizes a Mesh for better vertex reordering on GPU
         */

        void OptimizeMesh(Mesh m);


        //Blendshape API
        int GetBlendShapeFrameCount(Mesh m, int shapeIndex);
        /// <summary>
        /// frameIndex runs from 0 to GetBlendShapeFrameCount(m, shapeIndex) - 1.
        /// </summary>
        float GetBlendShapeFrameWeight(Mesh m, int shapeIndex, int frameIndex);
        /// <summary>
        /// vs, ns and ts are output buffers filled by the call, so each must be sized to the mesh's
        /// vertex count.
        /// </summary>
        void GetBlendShapeFrameVertices(Mesh m, int shapeIndex, int frameIndex, Vector3[] vs, Vector3[] ns, Vector3[] ts);
        void ClearBlendShapes(Mesh m);
        /// <summary>
        /// vs, ns and ts hold one delta per mesh vertex.
        /// </summary>
        void AddBlendShapeFrame(Mesh m, string nm, float wt, Vector3[] vs, Vector3[] ns, Vector3[] ts);
        /// <summary>
        /// The vertex limit depends on the running Unity version, which is why it sits behind this
        /// interface.
        /// </summary>
        int MaxMeshVertexCount();

        void SetMeshIndexFormatAndClearMesh(Mesh m, int numVerts, bool vertices, bool justClearTriangles);
    }

    /// <summary>
    /// Type of object to include in a combined mesh.
    /// </summary>
    public enum MB_ObjsToCombineTypes
    {
        prefabOnly,
        sceneObjOnly,
        dontCare
    }

    /// <summary>
    /// Combined mesh output options.
    /// </summary>
    public enum MB_OutputOptions
    {
        /**
         * Uses just one set of materials and textures everywhere. The Unity Mesh assets for the
         * combined mesh are permanently modified to use a new set of UV channels. A prefab is created 
         * containing the renderer that must be instantiated.
         */
        bakeIntoPrefab,
        /** 
         * bakeMeshsInPlace Uses multiple sets of materials and textures. The Unity Mesh assets for the
         *combined mesh are permanently modified to use a new set of UV channels. MeshCombiner can
         *create additional game objects as children to the one it is attached. These game objects will
         *contain the combined meshes options.combinedMeshMaterialAssets.
         */
        bakeMeshsInPlace,
        /**
         * Does not touch mesh assets. Only the texture atlases are output. The UVs are not combined. Each
         * uv channel will contain data mapping to texture atlas used by its material
         */
        bakeTextureAtlasesOnly,
        /**
         * Adds the combined mesh to the scene and discards the baked one. 
         */
        bakeIntoSceneObject
    }

    public enum MB_RenderType
    {
        meshRenderer,
        skinnedMeshRenderer
    }

    // Used when combining textures, to notify user of progress during the process
    public delegate void ProgressUpdateDelegate(string msg, float progress);
    public delegate bool ProgressUpdateCancelableDelegate(string msg, float progress); // Returning false cancels

    /// <summary>
    /// Treatment of UVs outside the unity 0-1 coordinate space when building atlases
    /// </summary>
    public enum MB_TextureTilingTreatment
    {
        /// <summary>
        /// Ignore textures that tile. This will cause artifacts since the actual UV are not used when sampling textures.
        /// </summary>
        none,
        /// <summary>
        /// Normal textures are treated as 1 pixel smaller so they will not tile. UVs will be clamped 0-1.
        /// If textureBlending is used then textures will be treated in considerUVs mode and resampled if
        /// the UVs are outside the 0-1 coordinate space
        /// This mode is best for slowly tiling textures
        /// </summary>
        considerUVs,
        /// <summary>
        /// Treat textures that have edge-to-edge samples on the left and right as tiling 
        /// (Example: wall textures that tile horizontal but not verticle)
        /// </summary>
        edgeToEdgeX,
        /// <summary>
        /// Treat textures that have edge-to-edge samplers on the top and bottom as tiling
        /// (Example: brick walls that tile verticle but not horizontal)
        /// </summary>
        edgeToEdgeY,
        /// <summary>
        /// Treat textures that have edge-to-edge samples on all sides as tiling.TilingTreatment 
        /// (Example: normal tiling texture like sand)
        /// </summary>
        edgeToEdgeXY,
        /// <summary>
        /// Error state.
        /// </summary>
        unknown
    }
}
