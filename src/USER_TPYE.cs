// The chessman user type has one enum, MB_USER_TYPE; the code also names it USER_TPYE.
global using USER_TPYE = MB_USER_TYPE;
