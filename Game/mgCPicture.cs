/*
 * Loads a Material asset in three calls: LoadData starts an asynchronous load, UpdateData is
 * polled until the accessor reports loaded and its main object is a Material, and ReleaseData
 * disposes the accessor and resets the state.
 */
using UnityEngine;





public class mgCPicture : CppClass
{
    private bool m_initAsset;
    private AssetAccessor m_assetAccessor;
    public Material m_Material;
    public mgCPicture()
    {
        m_assetAccessor = null;
        m_Material = null;
        m_initAsset = false;
    }
    public bool LoadData(string path)
    {
        bool result = false;
        // Refused while a load is pending or finished; ReleaseData must run first.
        if (!m_initAsset && m_assetAccessor == null)
        {
            m_Material = null;
            m_assetAccessor = App.assetManager.LoadDataAsync(path);
            if (m_assetAccessor != null)
                result = true;
        }
        return result;
    }
    public bool UpdateData()
    {
        bool result = false;
        if (!m_initAsset && m_Material == null && m_assetAccessor != null && m_assetAccessor.isLoaded)
        {
            m_Material = m_assetAccessor.getMainObject as Material;
            if (m_Material != null)
            {
                m_initAsset = true;
                result = true;
            }
        }
        return result;
    }
    public bool ReleaseData()
    {
        bool result;
        // Only a completed load is released; until UpdateData succeeds this returns false.
        if (m_initAsset)
        {
            AssetAccessor.Dispose(ref m_assetAccessor);
            m_Material = null;
            m_initAsset = false;
            result = true;
        }
        else
        {
            result = false;
        }
        return result;
    }
}
