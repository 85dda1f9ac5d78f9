/*
 * Owns one native report-generator handle per instance and forwards report calls to a native PDF
 * library. The handle is created in the constructor and released in the finalizer, so its lifetime
 * follows the garbage collector rather than explicit disposal. A report is built either in one
 * call with GenerateWholeReport, or in stages against the same handle: GenerateReportBegin, then
 * GenerateReportForOneImage for each image, then GenerateReportEnd. GeneratePDFReport calls a
 * native function that takes no handle.
 */
using System;
using System.Runtime.InteropServices;

namespace ZENDARO.VIP.Wrappers
{
    public class PDFWrapper
    {
        [DllImport("libPDF.dll")]
        static extern IntPtr CreateVIPReportGenerator();
        [DllImport("libPDF.dll")]
        static extern void DisposeVIPReportGenerator(IntPtr image);
        [DllImport("libPDF.dll")]
        private static extern void generateReport(bool propIncludeAnalysisResults, bool propIncludeAnalysisDetails
            , string propCustomer, string propLocation, string propOperator, string propNotes
            , bool propIncludeLogo, string propLogoPath, string pdfFileSpec
            , string fileSpec, string fileName);

        [DllImport("libPDF.dll")]
        private static extern void generateWholeReport(IntPtr vipReportGenerator, 
            bool propIncludeAnalysisResults, bool propIncludeAnalysisDetails, string propCustomer, 
            string propLocation, string propOperator, string propNotes, bool propIncludeLogo,
            string propLogoPath, string pdfFileSpec, string [] fileSpecs,int fileSpecSize,
            string[] fileNames, int fileNamesSize);

        [DllImport("libPDF.dll")]
        private static extern void generateReportBegin(IntPtr vipReportGenerator, 
            string propCustomer,
            string propLocation, string propOperator, string propNotes, bool propIncludeLogo,
            string propLogoPath, string fileSpec, string [] filesList, int filesListsize);
        [DllImport("libPDF.dll")]
        private static extern void generateReportForOneImage(IntPtr vipReportGenerator, bool propIncludeAnalysisResults,
            bool propIncludeAnalysisDetails, string fileSpec, string fileName, int index);
        [DllImport("libPDF.dll")]
        private static extern void generateReportEnd(IntPtr vipReportGenerator);


        /// <summary>
        /// Opaque native pointer set only in the constructor, so every staged call on this instance
        /// works on the same generator.
        /// </summary>
        IntPtr vipReportGenerator_;
        public PDFWrapper() {
            vipReportGenerator_ = PDFWrapper.CreateVIPReportGenerator();
        }
        /// <summary>
        /// This runs on the finalizer thread once the object is unreachable. That can happen while
        /// a native call still holds only the raw handle, which is why the methods below call
        /// GC.KeepAlive.
        /// </summary>
        ~PDFWrapper() {
            DisposeVIPReportGenerator(vipReportGenerator_);
        }
       /// <summary>
       /// This method passes no generator handle, so it does not depend on this instance's state
       /// and needs no KeepAlive.
       /// </summary>
       public void GeneratePDFReport(bool propIncludeAnalysisResults, bool propIncludeAnalysisDetails, string propCustomer,
            string propLocation, string propOperator, string propNotes, bool propIncludeLogo,
            string propLogoPath, string pdfFileSpec, string fileSpec, string fileName) {
                PDFWrapper.generateReport(propIncludeAnalysisResults, propIncludeAnalysisDetails, propCustomer, propLocation, 
                    propOperator, propNotes, propIncludeLogo, propLogoPath, pdfFileSpec, fileSpec, fileName);
       }

       public void GenerateWholeReport(bool propIncludeAnalysisResults, bool propIncludeAnalysisDetails, string propCustomer,
           string propLocation, string propOperator, string propNotes, bool propIncludeLogo,
           string propLogoPath, string pdfFileSpec, string [] fileSpecs,string [] fileNames)
       {
           // The array lengths are passed next to the arrays. A null fileSpecs or fileNames throws
           // NullReferenceException before the native call.
           PDFWrapper.generateWholeReport(vipReportGenerator_,propIncludeAnalysisResults, propIncludeAnalysisDetails, propCustomer, propLocation,
               propOperator, propNotes, propIncludeLogo, propLogoPath, pdfFileSpec, fileSpecs,
               fileSpecs.Length, fileNames, fileNames.Length);
           // Keeps this object reachable until the native call returns, so the finalizer cannot
           // free the handle while native code is still using it.
           GC.KeepAlive(this);
       }
       public void GenerateReportBegin(string propCustomer, string propLocation, string propOperator,
        string propNotes, bool propIncludeLogo, string propLogoPath, string pdffileSpec, string [] filesList) { 
         PDFWrapper.generateReportBegin(vipReportGenerator_,propCustomer, propLocation, propOperator, 
            propNotes, propIncludeLogo, propLogoPath, pdffileSpec, filesList, filesList.Length);
         // Same reachability guard as in GenerateWholeReport, for the start of a staged report.
         GC.KeepAlive(this);
       }
       public void GenerateReportForOneImage(bool propIncludeAnalysisResults,  bool propIncludeAnalysisDetails, string fileSpec, string fileName, int index) {
           // The index passes to native code unchanged, with no range check here.
           PDFWrapper.generateReportForOneImage(vipReportGenerator_, propIncludeAnalysisResults, propIncludeAnalysisDetails, fileSpec, fileName, index);
           GC.KeepAlive(this);
       }
       public void GenerateReportEnd() {
           // Closes the staged sequence opened by GenerateReportBegin on this same handle.
           PDFWrapper.generateReportEnd(vipReportGenerator_);
           GC.KeepAlive(this);
       }

    }
}
