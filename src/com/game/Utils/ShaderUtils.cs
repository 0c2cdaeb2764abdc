/*
 * Swaps a material's shader for one found by name. The material keeps its old shader if it has
 * none or Shader.Find returns null.
 */
using UnityEngine;

namespace Com.Game.Utils
{
    public class ShaderUtils
    {
        public ShaderUtils()
        {
        }

        /// <summary>
        /// 刷新Shader
        /// </summary>
        public static void RefreshShader(Material material, string shaderName)
        {
            Shader materialShader = material.shader;
            if (materialShader != null)
            {
                Shader newShader = Shader.Find(shaderName);
                if (newShader != null)
                {
                    material.shader = newShader;
                }
            }
        }
    }
}
