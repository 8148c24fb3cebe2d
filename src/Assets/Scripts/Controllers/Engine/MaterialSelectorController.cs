/*
 * Caches shaders, looked up by ShaderTypeE. The singleton fills its dictionary lazily on the first
 * Instance access, and GetShader then serves lookups from that dictionary.
 */
using System.Collections.Generic;

using UnityEngine;

using Assets.Scripts.SceneObjects.MaterialSelector;

namespace Assets.Scripts.Controllers.Engine
{
    /// <summary>
    /// Use this class for getting game's shaders      
    /// </summary>
    public class MaterialSelectorController
    {
        #region Private Variables      
        // Fields 
        bool _isInit = false;
        // Data
        private Dictionary<ShaderTypeE, Shader> _shaderDict = new Dictionary<ShaderTypeE, Shader>();

        #endregion

        #region Constructor
        public MaterialSelectorController()
        {
        }
        #endregion

        #region Singleton        
        static MaterialSelectorController _instance = new MaterialSelectorController();
        public static MaterialSelectorController Instance
        {
            get
            {
                // Init runs on first access; it is static and fills the single shared instance.
                if(!_instance._isInit)
                {
                    Init();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Use this method to prepare shader resource for client (fill init shaders)
        /// </summary>
        static void Init()
        {
            _instance.AddShaderToLibrary(ShaderTypeE.BlendVertexColor);
            _instance.AddShaderToLibrary(ShaderTypeE.AdditiveVertexColor);
            _instance.AddShaderToLibrary(ShaderTypeE.DiscardedVertexColor);
            _instance.AddShaderToLibrary(ShaderTypeE.SolidVertexColor);
            
            _instance._isInit = true;
        }
        #endregion

        #region Connection
        /// <summary>
        /// Duplicates are skipped, and shaders that Shader.Find cannot locate are not stored, so
        /// GetShader returns null for them.
        /// </summary>
        void AddShaderToLibrary(ShaderTypeE shaderType)
        {
            if(!_shaderDict.ContainsKey(shaderType))
            {
                Shader tmpShader = Shader.Find(GetShaderPath(shaderType));
                if(tmpShader != default(Shader))
                {
                    _shaderDict.Add(shaderType, tmpShader);
                }                
            }
        }

        public static string GetShaderPath(ShaderTypeE shaderType)
        {
            // Builds the lookup name from the enum member, so ShaderTypeE.BlendVertexColor gives
            // "tk2d/BlendVertexColor".
            return "tk2d/" + shaderType.ToString();
        }

        /// <summary>
        /// Use this method for getting essential shader
        /// </summary>
        public Shader GetShader(ShaderTypeE shader)
        {
            // Reads the singleton's dictionary rather than this object's, and returns null when
            // the type was never stored.
            Shader tmpShader = default(Shader);
            if(_instance._shaderDict.ContainsKey(shader))
            {
                _instance._shaderDict.TryGetValue(shader, out tmpShader);
            }               

            return tmpShader;

        }
        #endregion

    }
}
