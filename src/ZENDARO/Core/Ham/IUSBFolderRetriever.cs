/*
 * Returns the USB folders as a list of strings.
 */
using System;
using System.Collections.Generic;

namespace ZENDARO.Core.Ham
{
    public interface IUSBFolderRetriever
    {
        List<String> GetUSBFolders();
    }
}
