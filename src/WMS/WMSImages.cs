/*
 * Ordered list of the image formats a server offers, usable as a parameter whose value lists the
 * format extensions. Unlike WMSCRSs, Add keeps duplicates, and a lookup by name returns the first
 * match.
 */
using GIS.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WMS
{
    public class WMSImages : GisParam
    {
        List<WMSImage> _images;

        public int Count
        {
            get
            {
                return _images.Count;
            }
        }

        public WMSImage this[int key]
        {
            get { return _images[key]; }
            set { _images[key] = value; }
        }

        /// <summary>
        /// Compares each Value() to the key ignoring case, so "PNG" finds a png entry. Throws
        /// KeyNotFoundException when nothing matches.
        /// </summary>
        public WMSImage this[string key]
        {
            get
            {
                foreach (WMSImage image in _images)
                {
                    if (image.Value().Equals(key, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return image;
                    }

                }

                throw new KeyNotFoundException();
            }
        }

        public void Add(WMSImage image)
        {
            _images.Add(image);
        }

        public WMSImages()
        {
            _images = new List<WMSImage>();
        }


        public WMSImages(WMSImage image)
        {
            _images = new List<WMSImage>();
            _images.Add(image);
        }

        public override string Label()
        {
            return "IMAGES";
        }

        /// <summary>
        /// Joins the extensions with commas: png then jpeg gives "png,jpeg", and an empty list
        /// gives "". A null entry after the first adds only its comma, while a null first entry
        /// throws.
        /// </summary>
        public override string Value()
        {
            string result = "";
            if (_images == null)
            {
                return result;
            }

            if (_images.Count == 0)
            {
                return result;
            }

            result = _images[0].Value();

            int i = 1;
            while (i < _images.Count)
            {
                result += ("," + _images[i]?.Value());
                i++;
            }

            return result;
        }

        public List<string> Names
        {
            get
            {
                List<string> result = new List<string>();

                for (int i = 0; i < _images.Count; i++)
                {
                    WMSImage image = _images[i];
                    result.Add(image.Value());
                }
                return result;
            }
        }

        /// <summary>
        /// Returns the live list, so changes made through it affect this collection.
        /// </summary>
        public List<WMSImage> Images
        {
            get { return _images; }
        }
    }
};
