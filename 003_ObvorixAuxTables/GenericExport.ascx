<%@ Control Language="C#" AutoEventWireup="true" Inherits="GenericExport" %>
