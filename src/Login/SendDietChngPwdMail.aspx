<%@ Page Language="C#" Inherits="SendDietChngPwdMail" %>
