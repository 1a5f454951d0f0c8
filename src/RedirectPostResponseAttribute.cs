/*
 * Response filter that turns an HTML response to a redirectable request into a redirect. The
 * target is a location stored earlier in the request items under RedirectLocation.
 */
using System;
using System.Linq;
using System.Web;
using ServiceStack;
using ServiceStack.Web;
using ServiceStack.Host;
using ServiceStack.ServiceModel;
using IXVEVO.GARROLOR.Service;
using IXVEVO.GARROLOR.ServiceModel;

namespace IXVEVO.GARROLOR.Service
{
    public class RedirectPostResponseAttribute : Attribute, IHasResponseFilter
    {
        public IHasResponseFilter Copy()
        {
            return (IHasResponseFilter)MemberwiseClone();
        }

        public int Priority { get; set; }

        public void ResponseFilter(IRequest req, IResponse res, object response)
        {
            //So now we will get our Redirect Url from the flagged route completion route, that should have set it in the request Items.
            string redirectLocation = null;
            // Formatting with {0} gives the stored object's string form. A stored null becomes an
            // empty string and so disables the redirect.
            if (req.Items.ContainsKey("RedirectLocation"))  redirectLocation = string.Format("{0}", req.Items["RedirectLocation"] );

            if (response is IRedirectableResponse && req.ResponseContentType.MatchesContentType("text/html" ) && ! string.IsNullOrEmpty(redirectLocation ))
            {
                // A 200 response becomes a full redirect; any other status keeps its code and only
                // gains a Location header.
                if (res.StatusCode == 200)
                {
                    res.RedirectToUrl(redirectLocation);
                }
                else
                {
                    res.AddHeader("Location", redirectLocation);
                }
            }
        }
    }
}
