// The chessman user type has one enum, MB_USER_TYPE; the code also names it TYPE.
global using TYPE = MB_USER_TYPE;
