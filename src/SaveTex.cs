/*
 * Captures the rendered screen as PNG data when F10 is released, and writes every capture gathered
 * so far into one numbered file when F11 is released. Update only raises flags. The pixel read
 * happens in OnPostRender, after the camera has rendered, while Save runs straight from Update.
 * The capture list and its byte total are shared by both paths and are reset after each write.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class SaveTex : MonoBehaviour {

    private bool _bSave = false;
    private bool _catch = false;
    private int index = 0;

    private List<Array> datas;
    private int byteLength = 0;

    private void Start()
    {
        datas = new List<Array>();
        datas.Clear();
    }

    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.F10))
        {
            _catch = true;
        }
        if(Input.GetKeyUp(KeyCode.F11))
        {
            _bSave = true;
            Save();
        }
    }

    void OnPostRender()
    {
        if (_catch)
        {
            Debug.Log("Catch ...");
            Texture2D t2 = new Texture2D(Screen.width, Screen.height, TextureFormat.ARGB32, false);
            t2.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            Array arr = t2.EncodeToPNG();
            datas.Add(arr);
            // The running total lets Save allocate one buffer of the exact combined size.
            byteLength += arr.Length;
            _catch = false;
        }
    }

    void Save()
    {
        if(_bSave)
        {
            Debug.Log("Saving ...");
            Array bytes = Array.CreateInstance(typeof(byte), byteLength);
            int index = 0;
            for(int i = 0; i < datas.Count; i ++)
            {
               
                // Captures are copied back to back in capture order; e.g. PNGs of 100 and 250
                // bytes land at offsets 0 and 100 of a 350-byte buffer.
                datas[i].CopyTo(bytes, index);
                index += datas[i].Length;
            }

            using (FileStream fs = File.Create("x:\\TestMovie\\xxx" + this.index + ".png"))
            {
                using (BinaryWriter writer = new BinaryWriter(fs))
                {
                    writer.Write((byte[])bytes);
                }
            }

            this.index++;

            Debug.Log("Saved");
            datas.Clear();
            byteLength = 0;
            _bSave = false;
        }
    }
}
