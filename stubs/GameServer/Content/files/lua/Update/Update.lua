-- Downloaded Lua (files/lua/Update.zip): loaded from Contents/Lua after the boot scripts.
DownloadedLuaDate = "20240401"
