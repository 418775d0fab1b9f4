/*
 * Writes an object to a file as binary or XML, and reads an XML file back into an object of a
 * given type. Each method catches any exception, logs it to Unity's console and reports failure as
 * false or null instead of throwing, so callers must check the result.
 */
using System;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public class BinarySerializeTool
{


    #region 工具类：序列化，反序列化 对象转xml，二进制

    //类--->二进制
    public static bool ClassSerializeforBinary(string binaryPath,object obj)
    {
        try
        {
            // FileMode.Create makes a new file or truncates an existing one, so the whole file is
            // replaced; returning inside the using block still closes the stream.
            using (FileStream fsWrite = new FileStream(binaryPath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                //使用-->new BinaryFormatter() 将对象序列化为二进制
                BinaryFormatter bf = new BinaryFormatter();
                bf.Serialize(fsWrite, obj);
                return true;
            }
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError("类转二进制失败,二进制路径:" + binaryPath + " 类:"+obj.GetType()+" 错误信息:" + e);
            return false;
        }

    }
    //类转xml
    public static bool ClassSerializeforXml(string xmlPath,object obj)
    {
        try
        {
            using (FileStream fs = new FileStream(xmlPath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                using (StreamWriter sw = new StreamWriter(fs, Encoding.UTF8))
                {
                
                    XmlSerializer xs = new XmlSerializer(obj.GetType());
                    xs.Serialize(sw, obj);

                }
            }
            // Reached only after both using blocks have closed, so the XML is flushed to disk
            // before success is reported.
            return true;

        }
        catch (Exception e)
        {

            UnityEngine.Debug.LogError("类转XML失败,错误信息:" + e);
            return false;
        }
    }


    //xml-->数据类
    public static object XmlDeSerializeforClass(string xmlPath,Type type)
    {
        object obj = null;

        try
        {
            // FileMode.Open throws when the file is missing, and the catch turns that into a null
            // result.
            using (FileStream fs = new FileStream(xmlPath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
            {



                XmlSerializer xs = new XmlSerializer(type);
                // With DTDs prohibited and no resolver, a document that contains a DTD makes the
                // reader throw, so it also yields null.
                XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                using (XmlReader reader = XmlReader.Create(fs, settings))
                {
                    obj = xs.Deserialize(reader);
                }
            }

        }
        catch (Exception e)
        {

            UnityEngine.Debug.LogError("此xml无法转成二进制: " + xmlPath+","+ e);

            return null;
        }

        // The caller must cast the result to the type it passed in.
        return obj;


    }
    #endregion






}
