using UnityEngine;
using System.Security.Cryptography;

public class SHA512 {
	
	
	//Calcule l'empreinte d'un message et génère un tableau de bytes
	public static byte[] ComputeHash(string plainText, byte[] saltBytes)
    {
    	
    	//Récupération du message
        byte[] plainTextBytes = System.Text.Encoding.Unicode.GetBytes(plainText);
        
        //Création d'un tableau (sert à stocker le message et la clé)
        byte[] plainTextwithSaltBytes = new byte[plainTextBytes.Length + saltBytes.Length];
        
        //On range tout dans le tableau
        plainTextBytes.CopyTo(plainTextwithSaltBytes, 0);
        // The key bytes follow the message bytes, so the digest covers the UTF-16 message followed
        // by the key. For example, "ab" is 4 bytes, and with an 8-byte key the buffer is 12 bytes.
        saltBytes.CopyTo(plainTextwithSaltBytes, plainTextBytes.Length);
        
        //On génère un objet de type HashAlgorythm
        //On spécifie le type d'algo de cryptage utiliser (SHA-512)
        HashAlgorithm hashAlgorithm = new SHA512Managed();
        
        //On génère le hash
        return  hashAlgorithm.ComputeHash(plainTextwithSaltBytes);

    }
     
}
