<%@ WebService Language="C#" Class="wsITunes" %>
