// Stand-in for the Android device: the game's campaign plugin class. Each request is answered at
// once by StandIns.CampaignServer (a file in the data folder), so every request has ended when
// the game next asks; results are handed back as Java objects read by index.
using System;
using System.Collections.Generic;
using StandIns;

namespace UnityEngine.AndroidDevice
{
    public static class CampaignPlugin
    {
        public const string LibVersion = "stand-in 1.0";

        public static JavaClass Create(string name)
        {
            JavaClass date = new JavaClass("java.util.Date")
                .Method("getYear", (self, a) => ((DateTime)self.Fields["value"]).Year - 1900)
                .Method("getMonth", (self, a) => ((DateTime)self.Fields["value"]).Month - 1)
                .Method("getDate", (self, a) => ((DateTime)self.Fields["value"]).Day)
                .Method("getHours", (self, a) => ((DateTime)self.Fields["value"]).Hour)
                .Method("getMinutes", (self, a) => ((DateTime)self.Fields["value"]).Minute)
                .Method("getSeconds", (self, a) => ((DateTime)self.Fields["value"]).Second);
            Func<DateTime, JavaObject> newDate = value =>
            {
                JavaObject d = new JavaObject(date);
                d.Fields["value"] = value;
                return d;
            };

            JavaClass infoList = new JavaClass("CampaignInfoList")
                .Method("GetCount", (self, a) => Items<CampaignServer.Campaign>(self).Count)
                .Method("GetCampaignId", (self, a) => At<CampaignServer.Campaign>(self, a).id)
                .Method("GetCampaignName", (self, a) => At<CampaignServer.Campaign>(self, a).name)
                .Method("GetStatus", (self, a) => At<CampaignServer.Campaign>(self, a).status)
                .Method("GetMemberType", (self, a) => At<CampaignServer.Campaign>(self, a).memberType)
                .Method("GetCampaignType", (self, a) => At<CampaignServer.Campaign>(self, a).type)
                .Method("GetStartDate", (self, a) => newDate(At<CampaignServer.Campaign>(self, a).start))
                .Method("GetEndDate", (self, a) => newDate(At<CampaignServer.Campaign>(self, a).end))
                .Method("GetMsg1", (self, a) => At<CampaignServer.Campaign>(self, a).msg1)
                .Method("GetMsg2", (self, a) => At<CampaignServer.Campaign>(self, a).msg2)
                .Method("GetMsg3", (self, a) => At<CampaignServer.Campaign>(self, a).msg3);
            JavaClass distList = new JavaClass("CampaignDistCodeList")
                .Method("GetCount", (self, a) => Items<CampaignServer.DistCode>(self).Count)
                .Method("GetReturnCode", (self, a) => At<CampaignServer.DistCode>(self, a).code)
                .Method("GetStatus", (self, a) => At<CampaignServer.DistCode>(self, a).status);
            JavaClass authList = new JavaClass("CampaignAuthCodeList")
                .Method("GetCount", (self, a) => Items<CampaignServer.AuthCode>(self).Count)
                .Method("GetRestype", (self, a) => At<CampaignServer.AuthCode>(self, a).restype)
                .Method("GetStatus", (self, a) => At<CampaignServer.AuthCode>(self, a).status)
                .Method("GetReturnInfo1", (self, a) => At<CampaignServer.AuthCode>(self, a).item);

            return new JavaClass(name)
                .Constructor((self, a) =>
                {
                    if (a.Length != 2) return false;
                    self.Fields["error"] = CampaignServer.ERROR_NONE;
                    self.Fields["info"] = null;
                    self.Fields["dist"] = null;
                    self.Fields["auth"] = null;
                    return true;
                })
                .Method("GetLibVersion", (self, a) => LibVersion)
                .Method("GetError", (self, a) => self.Fields["error"])
                .Method("StartGetCampaignInfo", (self, a) =>
                {
                    List<CampaignServer.Campaign> campaigns;
                    self.Fields["error"] = CampaignServer.GetCampaigns(out campaigns);
                    self.Fields["info"] = List(infoList, campaigns);
                    return true;
                })
                .Method("IsEndGetCampaignInfo", (self, a) => true)
                .Method("GetCampaignInfo", (self, a) => self.Fields["info"])
                .Method("StartGetCampaignDistCode", (self, a) =>
                {
                    List<CampaignServer.DistCode> codes;
                    self.Fields["error"] = CampaignServer.GetDistCodes((string)a[0], out codes);
                    self.Fields["dist"] = List(distList, codes);
                    return true;
                })
                .Method("IsEndGetCampaignDistCode", (self, a) => true)
                .Method("GetCampaignDistCode", (self, a) => self.Fields["dist"])
                .Method("StartAuthCode", (self, a) =>
                {
                    CampaignServer.AuthCode result;
                    self.Fields["error"] = CampaignServer.Authenticate((string)a[0], (string)a[1], out result);
                    self.Fields["auth"] = List(authList, result == null ? null : new List<CampaignServer.AuthCode> { result });
                    return true;
                })
                .Method("IsEndAuthCode", (self, a) => true)
                .Method("GetAuthCode", (self, a) => self.Fields["auth"]);
        }

        private static JavaObject List<T>(JavaClass listClass, List<T> items)
        {
            if (items == null)
            {
                return null;
            }
            JavaObject list = new JavaObject(listClass);
            list.Fields["items"] = items;
            return list;
        }

        private static List<T> Items<T>(JavaObject list)
        {
            return (List<T>)list.Fields["items"];
        }

        private static T At<T>(JavaObject list, object[] args)
        {
            List<T> items = Items<T>(list);
            int index = Convert.ToInt32(args[0]);
            if (index < 0 || index >= items.Count)
            {
                throw new AndroidJavaException("java.lang.IndexOutOfBoundsException: " + index);
            }
            return items[index];
        }
    }
}
