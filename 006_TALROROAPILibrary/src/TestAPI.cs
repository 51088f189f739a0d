/*
 * Exercises the API requests and the file and RSA encryption helpers by firing calls whose
 * callbacks do nothing. TestMethods runs only the settings request, so the other public methods
 * must be called on their own. TestEncrypt asks the server for a key pair and passes the result to
 * EncryptFile. EncryptFile uses built-in keys when either key is missing, encrypts a local video
 * file, decrypts it back, then round-trips a short string through RSA.
 */
using System.Collections.Generic;
using TALRORO.WindowsPhoneDataEntities.MOD;
using TALRORO.APILibrary.API;
using System;
using TALRORO.Common.Util.Encryption;

namespace TALRORO.APILibrary
{
    //测试API
    public class TestAPI
    {
        public static void TestMethods()
        {
            // Any exception thrown while starting the request is discarded.
            try {
                TestAPIGetSettings();
            }
            catch
            { 
            }
        }

        static void TestAPIGetSettings()
        {
            // The callback is empty, so the returned settings are ignored and only sending the
            // request is exercised.
            new API.APIGetSettings(){
            ActionCallback = (FuncResult<UrlSettings> fres) =>
                {
                    
                }
            }.SendRequestToServer();
        }
        public static void TestAPINewEditFolder()
        {          
                APIUtil.Instance.APINewEditFolder(new ObjItem(),
                   "11",(FuncResult<bool> fres)=>
                   {                       
                   });          
        }
        public static void TestAPIGetCamereList()
        {
            // Requests the file and folder list for a fixed id, then also calls the synchronous
            // camera list call.
            APIUtil.Instance.APIGetFileFolderList("12212211",true, (FuncResult<List<ObjItem>> fres) =>
            {               
            });
            APIUtil.Instance.SyncAPIGetCamereList(true);
        }

        public static void TestEncrypt()
        {
            new APIGetEncryptKey()
            {
                    ActionCallback=(FuncResult<EncryptKeysInfo> fres)=>{
                    EncryptFile(fres); 
                }
            }.SendRequestToServer();
        }

        static void EncryptFile(FuncResult<EncryptKeysInfo> fres)
        {
            String privateKey = string.Empty;
            String publicKey = string.Empty;
            // A null result or a null ObjValue leaves both keys empty, which leads to the fallback
            // below.
            if (fres != null && fres.ObjValue!=null)
            {
                privateKey = fres.ObjValue.PrivateKey;
                publicKey = fres.ObjValue.PublicKey;
            }
            // If either key is empty, both keys are replaced together, even if one of them arrived
            // from the server.
            if (string.IsNullOrEmpty(publicKey) || string.IsNullOrEmpty(privateKey))
            {
                publicKey = "PFJTQUtleVZhbHVlPjxNb2R1bHVzPjI5dnVmMDQ1bUwzMlFCME0wYndPVE5VbGlNd1ZxNjkvSDQ5YVRlY0VZRWh3bWJEYzJObXhOWWhKbFI3MFVQa1NXdk9VSnhETU90M1gvWFdSRGUvQmtsZjNzUGZaQjN0SGFXQzlhZDFHKzhuT003RFJCS2NRdWEwSmkzRFJiSE83d3l1a2NHWDhQSW9zdkFicWZ6clRRNjZhUWRkUkdGU2JrUGRHZzhmZzRhTT08L01vZHVsdXM+PEV4cG9uZW50PkFRQUI8L0V4cG9uZW50PjwvUlNBS2V5VmFsdWU+";
                privateKey = "<RSA_PRIVATE_KEY_PLACEHOLDER>";

            }
         
            String fileFullPath = "D:\\视频\\";

            String localFullPath = 
                fileFullPath+"1_2014-02-10_17-46-41.mp4";

            // For example, "...17-46-41.mp4" becomes "...17-46-41.mp4.enc3".
            String localEncryptFullPath = localFullPath + ".enc3";
            DateTime dtStart;
            try
            {
                //开始加密
                dtStart = DateTime.Now;
                
               TALRORO.Common.Util.Encryption.FileEncryption.Encrypt(localFullPath, localEncryptFullPath, publicKey);
                 var tsEncryp = DateTime.Now - dtStart;
                //成功
            }
            catch
            {
            }

            //解密
            try
            {

                // The output goes to localFullPath, the original input, so the source file is
                // overwritten. This step runs even if encryption failed.
                TALRORO.Common.Util.Encryption.FileEncryption.Decrypt(localEncryptFullPath, localFullPath, privateKey);

            }
            catch
            {
                
            }

            //加密
            String plainText = "<TEST_PLAIN_TEXT_PLACEHOLDER>";

            byte[] cipherKey = TALRORO.Common.Util.Encryption.RSA.EncryptXMLKey(publicKey, plainText);


            plainText = Convert.ToBase64String(cipherKey);

            // Decrypts the raw cipher bytes rather than the Base64 text, so plainText ends up
            // holding the decrypted string.
            plainText = TALRORO.Common.Util.Encryption.RSA.DecryptXMLKey(privateKey, cipherKey);

        }
    }
}
