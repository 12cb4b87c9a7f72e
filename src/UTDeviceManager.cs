/*
 * Builds plug-in devices from an XML configuration file and writes their state back to it.
 * LoadFormFile reads the document, and for each Device element under the root PlugInDevice node it
 * loads the assembly named in that node. It finds the type carrying a fixed GUID, uses it as a
 * creator, and has the new device read its element. The manager owns the document and the device
 * list, and each device keeps its node and a back-reference to the manager. SaveToFile walks the
 * devices and their children, has each write into its own node, and then saves the whole document.
 * Dispose saves to the last loaded file before disposing the devices.
 */
using System;
using System.Xml;
using System.Reflection;
using System.Diagnostics;
using System.Collections.Generic;

using DRAVALIN.Diagnostics;
namespace DRAVALIN.Device
{
    public class UTDeviceManager
    {
        /// <summary>
        /// Compared with Type.GUID of every type in a plug-in assembly; the first type that matches
        /// is used as that plug-in's creator.
        /// </summary>
        private const string DEVICECREATOR_GUID = "76306A34-84D1-4491-A816-E83BEC9F3ECB";
        private const string ELEMENT_PLUGINDEVICE = "PlugInDevice";
        /// <summary>
        /// Devices are held in load order, which is the index GetDevice uses. Dispose sets this to
        /// null, so the null checks elsewhere guard calls made after Dispose.
        /// </summary>
        private List<UTBaseDevice> m_DeviceList;
        private XmlDocument m_XmlDoc;
        /// <summary>
        /// Stays empty until LoadFormFile runs. Dispose and the parameterless SaveToFile save to
        /// this path.
        /// </summary>
        private string m_DeviceConfigName;
        public UTDeviceManager()
        {
            m_DeviceConfigName = "";
            m_DeviceList = new List<UTBaseDevice>();
            m_XmlDoc = new XmlDocument();
        }

        /// <summary>
        /// Saving comes first, while the devices still hold their nodes, and only then are the
        /// devices disposed and the list and document dropped.
        /// </summary>
        public void Dispose()
        {
            SaveToFile(m_DeviceConfigName);
            if (null != m_DeviceList)
            {
                foreach (UTBaseDevice tmpDevice in m_DeviceList)
                {
                    if (null != tmpDevice)
                        tmpDevice.Dispose();
                }
                m_DeviceList.Clear();
                m_DeviceList = null;
            }
            if (null != m_XmlDoc)
            {
                m_XmlDoc = null;
            }
      
        }

        /// <summary>
        /// The finalizer runs the full Dispose, including saving the file and disposing every
        /// device. An error there is logged, since one thrown from a finalizer ends the process.
        /// </summary>
        ~UTDeviceManager()
        {
            try
            {
                Dispose();
            }
            catch (Exception ex)
            {
                UtLogHandler.Instance().HandleLog(LOG_TYPE.ERROR, ex, "Error");
            }
        }

        public int DeviceCount
        {
            get { return m_DeviceList.Count; }
        }

        /// <summary>
        /// Every non-null device is initiated even after one fails, because the Initiate call runs
        /// before the &amp;=. An empty list gives true, while a null list (after Dispose) gives
        /// false.
        /// </summary>
        public Boolean Initialize()
        {
            Boolean ret = false;
            if (null != m_DeviceList)
            {
                ret = true;
                foreach (UTBaseDevice tmpDevice in m_DeviceList)
                {
                    if(null != tmpDevice)
                    {
                        ret &= tmpDevice.Initiate();
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// The file name is recorded before Load, so a load that throws still changes where later
        /// saves go. Returns true whenever the root has at least one Device child, even if no
        /// device could be created.
        /// </summary>
        public Boolean LoadFormFile(String aFileName)
        {
            Boolean ret = false;
            if (null != m_XmlDoc)
            {
                m_DeviceConfigName = aFileName;
                // Devices of an earlier load are disposed, since Load replaces the nodes they
                // keep.
                foreach (UTBaseDevice tmpDevice in m_DeviceList)
                {
                    if (null != tmpDevice)
                        tmpDevice.Dispose();
                }
                m_DeviceList.Clear();
                m_XmlDoc.Load(aFileName);
                XmlNode parentNode = m_XmlDoc.SelectSingleNode(ELEMENT_PLUGINDEVICE);
                if (null != parentNode)
                {
                    XmlNodeList deviceList = parentNode.SelectNodes(UTBaseDevice.ELEMENT_DEVICE);
                    if (null != deviceList && 0 < deviceList.Count)
                    {
                        UTBaseDevice tmpDevice;
                        foreach (XmlNode tmpNode in deviceList)
                        {
                            // Nodes whose device cannot be created are skipped, so indexes can
                            // shift: with Device nodes A, B and C where B fails, GetDevice(1)
                            // returns C.
                            tmpDevice = CreateDeviceByNode(tmpNode);
                            if (null != tmpDevice)
                            {
                                // CreateDeviceByNode has already called LoadFromElement, so a
                                // device reads its element before Element and Manager are
                                // assigned.
                                tmpDevice.Element = tmpNode;
                                tmpDevice.Manager = this;
                                m_DeviceList.Add(tmpDevice);
                            }
                        }
                        ret = true;
                    }
                }
            }
            return ret;
        }

        public Boolean SaveToFile()
        {
            return SaveToFile(m_DeviceConfigName);
        }

        /// <summary>
        /// Nodes not owned by a device are written back unchanged from the loaded document. Before
        /// any load the document has no PlugInDevice root, so this returns false without writing a
        /// file.
        /// </summary>
        public Boolean SaveToFile(String aFileName)
        {
            Boolean ret = false;
            if (null != m_XmlDoc && null != m_DeviceList)
            {
                XmlNode parentNode = m_XmlDoc.SelectSingleNode(ELEMENT_PLUGINDEVICE);
                if (null != parentNode)
                {
                    XmlNodeList deviceList = parentNode.SelectNodes(UTBaseDevice.ELEMENT_DEVICE);
                    if (null != deviceList)
                    {
                        foreach (UTBaseDevice tmpDevice in m_DeviceList)
                        {
                            UpdateDeviceNode(tmpDevice, tmpDevice.Element as XmlElement);
                        }
                        m_XmlDoc.Save(aFileName);
                        ret = true;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// An index at or above Count returns null silently. A negative index passes the check, the
        /// indexer throws, and the error is logged before null is returned.
        /// </summary>
        public UTBaseDevice GetDevice(int aIndex)
        {
            UTBaseDevice ret = null;
            if(null != m_DeviceList && aIndex < m_DeviceList.Count)
            {
                try
                {
                    ret = m_DeviceList[aIndex];
                }
                catch (Exception ex)
                {
                    UtLogHandler.Instance().HandleLog(LOG_TYPE.ERROR, ex, "Error");
                }
            }
            return ret;
        }
        
        private UTBaseDevice CreateDeviceByNode(XmlNode aNode)
        {
            UTBaseDevice ret = null;
            if(null != aNode)
            {
                // Only elements named Device produce a device, and any failure while loading or
                // creating it is logged and yields null.
                if(0 == aNode.Name.CompareTo(UTBaseDevice.ELEMENT_DEVICE))
                {
                    try
                    {
                        Assembly PlugInAssembly = LoadFromPlugIn(aNode);
                        if (null != PlugInAssembly)
                        {
                            ret = CreateDevice(PlugInAssembly);
                            if(null != ret)
                            {
                                ret.LoadFromElement(aNode as XmlElement);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        UtLogHandler.Instance().HandleLog(LOG_TYPE.ERROR, ex, "Error");
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Recurses through child devices, and each child writes into its own stored element rather
        /// than the parent's. A device whose Element is null is skipped together with its whole
        /// subtree.
        /// </summary>
        private void UpdateDeviceNode(UTBaseDevice aDevice, XmlElement aElement)
        {
            if(null != aDevice && null != aElement)
            {
                aDevice.SaveToElement(aElement);
                UTBaseDevice SubDevice = null;
                for (int i = 0; i < aDevice.GetChildDeviceCount(); i++)
                {
                    SubDevice = aDevice.GetChildDevice(i);
                    if(null != SubDevice)
                    {
                        UpdateDeviceNode(SubDevice, SubDevice.Element as XmlElement);
                    }
                }
            }
        }

        private Assembly LoadFromPlugIn(XmlNode aNode)
        {
            Assembly ret = null;
            if(null != aNode)
            {
                // A missing plug-in attribute throws here, and the error is caught and logged by
                // CreateDeviceByNode. A relative name is joined to the directory of the process's
                // main executable, not the current directory, so "plug.dll" with the executable in
                // directory D becomes D\plug.dll.
                String Path = aNode.Attributes[UTBaseDevice.ELEMENT_PLUGINNAME].Value;
                if (!System.IO.Path.IsPathRooted(Path))
                {
                    Process CurProcess = Process.GetCurrentProcess();
                    ProcessModule CurModule = CurProcess.MainModule;
                    String Dir = System.IO.Path.GetDirectoryName(CurModule.FileName);
                    Path = Dir + "\\" + Path;
                }
               
                if (System.IO.Path.IsPathRooted(Path))
                {
                    try
                    {
                        // On failure, both the exception and a message naming the path are logged,
                        // and null makes the caller skip this node.
                        ret = Assembly.LoadFile(Path);
                    }
                    catch (Exception ex)
                    {
                        UtLogHandler.Instance().HandleLog(LOG_TYPE.ERROR, ex, "Error");
                        UtLogHandler.Instance().HandleLog(LOG_TYPE.ERROR, new UtException(string.Format("Can't load plug-in file : {0}", Path)), "Error");
                        ret = null;
                    }
                }
            }
            return ret;
        }

        private UTBaseDevice CreateDevice(Assembly PlugInAssembly)
        {
            UTBaseDevice ret = null;
            if (null != PlugInAssembly)
            {
                try
                {
                    Guid DeviceCreatorGuid = new Guid(DEVICECREATOR_GUID);
                    UTDeviceCreatorInterface CreatorInterface = null;
                    Type CreatorType;
                    // GetTypes throws if some types in the plug-in cannot be loaded; that is
                    // caught below and no device is created.
                    Type[] Types = PlugInAssembly.GetTypes();
                    for (int i = 0; i < Types.Length; i++)
                    {
                        CreatorType = Types[i];
                        // The search stops at the first GUID match. If that type lacks a public
                        // parameterless constructor, the call throws and the error is logged. If
                        // it does not implement the creator interface, the as cast gives null, no
                        // device is made, and later types are not tried.
                        if (0 == CreatorType.GUID.CompareTo(DeviceCreatorGuid))
                        {
                            CreatorInterface = CreatorType.GetConstructor(System.Type.EmptyTypes).Invoke(System.Type.EmptyTypes) as UTDeviceCreatorInterface;
                            break;
                        }
                    }
                    if (null != CreatorInterface)
                        ret = CreatorInterface.CreateInstance();
                }
                catch (Exception ex)
                {
                    UtLogHandler.Instance().HandleLog(LOG_TYPE.ERROR, ex, "Error");
                    ret = null;
                }
            }
          
            return ret;
        }
    }
}
