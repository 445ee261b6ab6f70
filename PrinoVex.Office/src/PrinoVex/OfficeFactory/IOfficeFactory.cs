using PrinoVex.Office;

namespace PrinoVex.OfficeFactory
{
    /// <summary>
    /// 抽象的工厂类，用于创建不同的Office读取实例
    /// </summary>
    public abstract class IOfficeFactory
    {
        /// <summary>
        /// 抽象的创建方法，其子类主要来负责具体创建可读取word、excel、ppt的实例
        /// </summary>
        /// <param name="p_strFilePath">文件路径</param>
        /// <returns>Office读取实例</returns>
        public abstract Office.IOffice.IOfficeReader CreateInstance(string p_strFilePath);
    }

 }
