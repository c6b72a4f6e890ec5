-- 본사 인증 DB: SessionAuth(두 파트)와 SessionVersion이 읽는 열만 둔다
CREATE DATABASE IF NOT EXISTS agent_admincenter;
USE agent_admincenter;

-- 로그인 계정
CREATE TABLE IF NOT EXISTS auth (
    name VARCHAR(50) NOT NULL,
    pw VARCHAR(100) NOT NULL,
    code VARCHAR(20) NOT NULL,
    codeindex VARCHAR(10) NOT NULL,
    enable TINYINT(1) NOT NULL DEFAULT 1,
    level INT NOT NULL DEFAULT 0,
    postype VARCHAR(20) NULL,
    ctype VARCHAR(10) NULL,
    cid VARCHAR(50) NULL,
    cpw VARCHAR(100) NULL,
    PRIMARY KEY (name, code, codeindex)
);

-- 매장 (database: 매장 전용 DB 이름)
CREATE TABLE IF NOT EXISTS agent (
    code VARCHAR(20) NOT NULL,
    codeindex VARCHAR(10) NOT NULL,
    `database` VARCHAR(64) NOT NULL,
    ip VARCHAR(64) NOT NULL,
    name VARCHAR(100) NOT NULL,
    tel VARCHAR(20) NOT NULL DEFAULT '',
    sms TINYINT(1) NOT NULL DEFAULT 0,
    enable TINYINT(1) NOT NULL DEFAULT 1,
    expired DATE NULL,
    ftp_ip VARCHAR(64) NULL,
    ftp_user VARCHAR(50) NULL,
    ftp_pw VARCHAR(100) NULL,
    ftp_path VARCHAR(255) NULL,
    app_version VARCHAR(20) NOT NULL DEFAULT '',
    k_bsid VARCHAR(50) NOT NULL DEFAULT '',
    k_passwd VARCHAR(100) NOT NULL DEFAULT '',
    k_token VARCHAR(255) NOT NULL DEFAULT '',
    k_tokenexpdate VARCHAR(20) NOT NULL DEFAULT '',
    k_senderkey VARCHAR(100) NOT NULL DEFAULT '',
    PRIMARY KEY (code, codeindex)
);

-- 배포된 버전
CREATE TABLE IF NOT EXISTS food_client_version (
    NO INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    DATETIME VARCHAR(19) NOT NULL,
    APPVERSION INT NOT NULL,
    COMMENT VARCHAR(255) NOT NULL DEFAULT ''
);
